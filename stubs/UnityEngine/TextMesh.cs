// Stand-in for UnityEngine's TextMesh (Unity does not run here): keeps the text and its look; nothing is drawn.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
}
