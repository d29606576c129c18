/*
 * Displays the static CurrentLanguageText in a Text field and refreshes it whenever the object is
 * enabled, so a changed string shows only after the next enable or a call to
 * SetCurrentLanguageText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    /// <summary>
    /// The language screen: shows the name of the language in use.
    /// </summary>
    public class LanguageChange : MonoBehaviour
    {
        public static LanguageChange Instance;
        public static string CurrentLanguageText = LanguageSetting.English.ToString();

        public Text txtCurrentLanguage;

        private void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            SetCurrentLanguageText();
        }

        public void SetCurrentLanguageText()
        {
            if (txtCurrentLanguage != null)
            {
                txtCurrentLanguage.text = CurrentLanguageText;
            }
        }

        private void OnDestroy()
        {
            // Only the registered instance clears itself, so destroying an older copy leaves a
            // newer copy's registration intact.
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
