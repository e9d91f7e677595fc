// Stand-in for the FreeTts speech plug-in (a device: the phone's text-to-speech engine): plain
// headless version for this project. It keeps what it was asked to say and says nothing.
namespace FreeTts {
	public static class FreeTtsManager {
		static bool initialized;
		static string language;
		static string lastText;
		static FreeTtsResult lastResult;

		public static void Initialize(string lang) {
			initialized = true;
			language = lang;
		}

		public static void SetLanguage(string lang) {
			language = lang;
		}

		/// <summary>
		/// Speaks text at the given rate, pitch and volume; here the request is recorded and counts
		/// as finished at once.
		/// </summary>
		public static void PlaySpeech(string text, string lang, float speed, float pitch, float volume) {
			if (!initialized) {
				Initialize(lang);
			}
			language = lang;
			lastText = text;
			lastResult = FreeTtsResult.Finish;
		}
	}
}
