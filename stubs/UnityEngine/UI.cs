// Stand-in for the Unity engine (UnityEngine.UI, Unity's own UI package): the Text component keeps its text.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.black;
        public int fontSize { get; set; } = 14;
    }
}
