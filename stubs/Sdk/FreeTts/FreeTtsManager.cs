// Stand-in for the FreeTts speech plug-in's manager (FreeTts.FreeTtsManager): a device's
// text-to-speech with no voice; it keeps the language set and the last sentence asked to be spoken.
// The plug-in's result enum stays in src/FreeTts.
namespace FreeTts
{
    public static class FreeTtsManager
    {
        static string language;
        static string lastSpeech;

        public static void Initialize(string language)
        {
            FreeTtsManager.language = language;
        }

        public static void SetLanguage(string language)
        {
            FreeTtsManager.language = language;
        }

        public static void PlaySpeech(string text, string language, float speed, float pitch, float volume)
        {
            FreeTtsManager.language = language;
            lastSpeech = text;
        }
    }
}
