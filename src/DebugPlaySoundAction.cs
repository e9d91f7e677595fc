/*
 * Debug panel for auditioning audio. Its buttons play a BGM or sound effect by numeric id, play a
 * unit voice chosen through three linked popup lists, speak typed text through text-to-speech,
 * stop all audio, or return home. Start calls UpdateUI once, which wires every button and popup
 * handler and then selects "0" in the first popup so the dependent lists get filled. The first
 * popup holds master unit ids. Picking one refills the category popup from voiceDic and the clip
 * popup from that unit's voice data, and picking a category swaps the clip list to the matching
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugPlaySoundAction : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		UpdateUI();
	}

	/// <summary>
	/// Maps each voice category name shown in the third popup to an index into a unit's DataList;
	/// for example "Damage" selects DataList[14].
	/// </summary>
	private Dictionary<string, int> voiceDic = new Dictionary<string, int>
	{
            { "UnitDetail", 0 },
            { "GetGacha", 1 },
            { "LevelUp", 2 },
            { "Evolution", 3 },
            { "LimitBreak", 4 },
            { "DungeonBegin", 5 },
            { "BattleBegin", 6 },
            { "QuizRight", 7 },
            { "QuizWrong", 8 },
            { "BattleAttack", 9 },
            { "AnswerSkill", 10 },
            { "Sp1Skill", 11 },
            { "Sp2Skill", 12 },
            { "Dead", 13 },
            { "Damage", 14 },
            { "DungeonClear", 15 },
            { "AllDead", 16 },
	};

	public void UpdateUI()
	{
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "ButtonUpdate"), ActionUpdate);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "ButtonUpdate2"), ActionUpdateP);
		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "ButtonUpdate3"), delegate {
			// Plays whatever clip name the second popup's label currently shows.
			string num = popList2Label.text;
			SoundManager.Instance.PlayUnitBattleVoice(num);
		});

		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "ButtonUpdate4"), delegate {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		});

		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "ButtonUpdate5"), delegate {
			SoundManager.Instance.StopBGM();
			SoundManager.Instance.StopSE();
			SoundManager.Instance.StopVoice();
		});

		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button6"), delegate {
			UIInput input = CustomGameObject.FindComponent<UIInput>(gameObject, "Input3");
			if(input == null || CustomString.IsNullOrEmpty(input.value))
			{
				return;
			}

			// Pitch defaults to 0.5 and speed to 1, but if an input holds text that float.TryParse
			// rejects, the out value becomes 0 rather than the default.
			float pitch = 0.5f;
			UIInput inputPitch = CustomGameObject.FindComponent<UIInput>(gameObject, "Input5");
			if(inputPitch != null)
			{
				float.TryParse(inputPitch.value, out pitch);
			}
			float speed = 1f;
			UIInput inputSpeed = CustomGameObject.FindComponent<UIInput>(gameObject, "Input4");
			if(inputSpeed != null)
			{
				float.TryParse(inputSpeed.value, out speed);
			}
			// Language starts as the English constant but is replaced by the Input6 text whenever
			// that field exists, even if it is empty. It is also passed to SetLanguage before
			// speaking.
			string language = TTSUtil.TTS_EN;
			UIInput inputLanguage = CustomGameObject.FindComponent<UIInput>(gameObject, "Input6");
			if(inputLanguage != null)
			{
				language = inputLanguage.value;
				FreeTts.FreeTtsManager.SetLanguage(language);
			}
			
			FreeTts.FreeTtsManager.PlaySpeech(input.value, language, speed, pitch, UserModel.myUser.OptionTTSVol);
		});

		GameView.UpdateButtonAction(CustomGameObject.FindChild(gameObject, "Button7"), delegate {
			UIInput input = CustomGameObject.FindComponent<UIInput>(gameObject, "Input3");
			if(input == null || CustomString.IsNullOrEmpty(input.value))
			{
				return;
			}
			string text = input.value;
			TTSUtil.PlayTTS(text);
		});

		// Fills the unit popup with one entry per master unit voice record, using its masterUnitId
		// as the text.
		var listMasterUnitVoice = MasterUnitVoiceModels.Instance.List();

		var popList = this.popList1;
		popList.Clear();
		foreach(var data in listMasterUnitVoice)
		{
			popList.AddItem(data.masterUnitId.ToString());
		}
		// Unit selection parses the label with int.Parse, which throws on non-numeric text. It
		// then clears both dependent lists and stops there if no record exists for the id.
		EventDelegate.Add(popList.onChange, delegate {
			var number = int.Parse(this.popList1Label.text);
			var data = MasterUnitVoiceModels.Instance.FindId(number);
			popList2.Clear();
			popList3.Clear();
			if(data == null)
			{
				return;
			}
			foreach(var dic in voiceDic)
			{
				popList3.AddItem(dic.Key);
			}

			// The category list is rebuilt, but the clip list is filled from DataList[0], the
			// "UnitDetail" slot, whatever category the label shows.
			var key = this.popList3Label.text;
			int index = 0;

			popList2.Clear();

			var list = data.DataList[index];
			foreach(var y in list)
			{
				popList2.AddItem(y);
			}
		});

		// Category selection looks the label up in voiceDic. An unknown key leaves index at 0
		// through TryGetValue, while for example "LevelUp" gives DataList[2].
		EventDelegate.Add(popList3.onChange, delegate {
			var number = int.Parse(this.popList1Label.text);
			var data = MasterUnitVoiceModels.Instance.FindId(number);
			if(data == null)
			{
				return;
			}
			var key = this.popList3Label.text;
			popList2.Clear();
			int index = 0;
			voiceDic.TryGetValue(key, out index);

			popList2.Clear();

			var list = data.DataList[index];
			foreach(var y in list)
			{
				popList2.AddItem(y);
			}
		});
         
        // Setting "0" with notify true fires the unit popup's onChange, so the category and clip
        // lists are populated at startup.
        popList.Set("0",true);
	}

	/// <summary>
	/// Plays the BGM whose id is typed in Input1. Empty text returns early, and non-numeric text
	/// makes int.Parse throw.
	/// </summary>
	public void ActionUpdate()
	{
		if(CustomString.IsNullOrEmpty (CustomGameObject.FindChild(gameObject,"Input1").GetComponent<UIInput>().value))
		{
			return;
		}
		SoundManager.Instance.PlayBGM (int.Parse(CustomGameObject.FindChild(gameObject,"Input1").GetComponent<UIInput>().value));
	}

	/// <summary>
	/// Works like ActionUpdate, but for sound effects, reading the id from Input2.
	/// </summary>
	public void ActionUpdateP()
	{
		if(CustomString.IsNullOrEmpty (CustomGameObject.FindChild(gameObject,"Input2").GetComponent<UIInput>().value))
		{
			return;
		}

		SoundManager.Instance.PlaySE (int.Parse(CustomGameObject.FindChild (gameObject, "Input2").GetComponent<UIInput> ().value));
	}

	/// <summary>
	/// popList1 lists unit ids, popList3 voice categories and popList2 clip names; each label shows
	/// its list's current selection and is what the handlers read.
	/// </summary>
	[SerializeField]
	private UIPopupList popList1;
	[SerializeField]
	private UILabel popList1Label;
	[SerializeField]
	private UIPopupList popList2;
	[SerializeField]
	private UILabel popList2Label;

	[SerializeField]
	private UIPopupList popList3;
	[SerializeField]
	private UILabel popList3Label;
}
