// Stand-in for UnityEngine.UI's InputField (Unity does not run here): text filtered by content type, shown in textComponent, change events.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private Text m_TextComponent;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private string m_Text = "";
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; UpdateLabel(); }
        }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set { m_ContentType = value; }
        }

        /// <summary>
        /// Nothing in this stub raises onEndEdit, while Unity raises it when editing ends.
        /// </summary>
        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = "";
                foreach (char c in value ?? "")
                {
                    if (IsValidChar(newText, c))
                    {
                        newText += c;
                    }
                }
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                UpdateLabel();
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>
        /// Only the integer and decimal types filter here, while Unity also filters Alphanumeric,
        /// Name, EmailAddress and Pin text.
        /// </summary>
        private bool IsValidChar(string text, char c)
        {
            switch (m_ContentType)
            {
                case ContentType.IntegerNumber:
                    return char.IsDigit(c) || (c == '-' && text.Length == 0);
                case ContentType.DecimalNumber:
                    return char.IsDigit(c) || (c == '-' && text.Length == 0) || (c == '.' && !text.Contains("."));
                default:
                    return true;
            }
        }

        /// <summary>
        /// The label shows the raw text even for Password, which Unity masks with asterisks.
        /// </summary>
        private void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_Text;
            }
        }
    }
}
