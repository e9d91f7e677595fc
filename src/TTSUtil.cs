/// <summary>
/// Reading English aloud in the quiz: the question sentence when it is shown, the answer word
/// when it is tapped, and any text asked for. Only text in plain ASCII (English) is read, with the
/// player's speech rate and volume, and only while speech is on.
/// </summary>
public static class TTSUtil
{
	/// <summary>The speech language.</summary>
	public const string TTS_EN = "en-US";

	/// <summary>The default speech rate.</summary>
	public const float TTS_RATE = 1.0f;

	/// <summary>The pitch speech uses.</summary>
	const float TTS_PITCH = 1.0f;

	public static void PlayTTS(string text)
	{
		if (CustomString.IsNullOrEmpty(text) || !MasterDefineModel.IsActiveSpeech())
		{
			return;
		}
		FreeTts.FreeTtsManager.PlaySpeech(text, TTS_EN, UserModel.myUser.OptionTTSRate, TTS_PITCH, UserModel.myUser.OptionTTSVol);
	}

	/// <summary>A question is shown: its sentence is read when it is English.</summary>
	public static void ShowSentence(string sentence, int masterQuestionTemplateId)
	{
		if (IsAlphaNumbersSymbols(sentence))
		{
			PlayTTS(sentence);
		}
	}

	/// <summary>
	/// An answer is tapped: its English (en, or the word itself when it is English) is read.
	/// </summary>
	public static void SelectAnswer(string sentence, string answerWord, string en, int masterQuestionTemplateId, bool isRight = false)
	{
		string text = CustomString.IsNullOrEmpty(en) ? answerWord : en;
		if (IsAlphaNumbersSymbols(text))
		{
			PlayTTS(text);
		}
	}

	/// <summary>True when text is non-empty and only printable ASCII (letters, digits, symbols, spaces).</summary>
	public static bool IsAlphaNumbersSymbols(string text)
	{
		if (CustomString.IsNullOrEmpty(text))
		{
			return false;
		}
		foreach (char c in text)
		{
			if (c < ' ' || c > '~')
			{
				return false;
			}
		}
		return true;
	}
}
