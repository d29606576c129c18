// Stand-in for UnityEngine.UI's Text (Unity does not run here): keeps the string and font size, draws nothing.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }
}
