// Stand-in for UnityEngine.UI's Dropdown (Unity does not run here): option list and selected index, onValueChanged on change.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// No option list ever opens here, and there is no captionImage, which Unity's Dropdown fills
    /// from the selected option's image.
    /// </summary>
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public OptionData(Sprite image)
            {
                m_Image = image;
            }

            public OptionData(string text, Sprite image)
            {
                m_Text = text;
                m_Image = image;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }

            public Sprite image
            {
                get { return m_Image; }
                set { m_Image = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private Text m_CaptionText;
        [SerializeField] private int m_Value;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public Text captionText
        {
            get { return m_CaptionText; }
            set { m_CaptionText = value; RefreshShownValue(); }
        }

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Options.Count == 0)
                {
                    return;
                }
                int newValue = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (m_Value == newValue)
                {
                    return;
                }
                m_Value = newValue;
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        /// <summary>
        /// If value points past the end of a shortened list, the caption goes blank here, while
        /// Unity clamps the index and shows the last option.
        /// </summary>
        public void RefreshShownValue()
        {
            if (m_CaptionText != null)
            {
                m_CaptionText.text = m_Value < m_Options.Count ? m_Options[m_Value].text : "";
            }
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                m_Options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}
