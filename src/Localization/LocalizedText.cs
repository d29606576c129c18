/*
 * Keeps a Text or TextMesh on the same object showing the translation of key, with replaceValue
 * and replaceValue2 filling {0} and {1}. While enabled it is subscribed to the manager's change
 * event and rewrites its text on each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    public class LocalizedText : MonoBehaviour
    {
        public string key;
        public string replaceValue;
        public string replaceValue2;

        private Text text;
        private TextMesh textMesh;

        private void OnEnable()
        {
            LocalizationManager.Instance.OnLanguageSettingChangeEvent += OnLanguageChange;

            // OnEnable runs before Start, so on the first enable text and textMesh are still null
            // and this refresh writes nothing. Start applies the first value once the manager is
            // ready.
            OnLanguageChange();
        }

        private void OnDisable()
        {
            LocalizationManager.Instance.OnLanguageSettingChangeEvent -= OnLanguageChange;
        }

        private IEnumerator Start()
        {
            text = GetComponent<Text>();
            textMesh = GetComponent<TextMesh>();
            
            while(!LocalizationManager.Instance.GetIsReady())
            {
                yield return null;
            }

            ChangeText(key, replaceValue, replaceValue2);
        }

        public void OnLanguageChange()
        {
            ChangeText(key, replaceValue, replaceValue2);
        }

        private void ChangeText(string key, string replaceValue, string replaceValue2)
        {
            var value = LocalizationManager.Instance.GetLocalizedValue(key, replaceValue, replaceValue2);
            
            if(text != null && !string.IsNullOrEmpty(value))
            {
                text.text = value;
            }

            if(textMesh != null && !string.IsNullOrEmpty(value))
            {
                textMesh.text = value;
            }
        }
    }
}
