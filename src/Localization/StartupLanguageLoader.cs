/*
 * Holds startup until localization is ready, then prepares game state and lets the loading
 * controller proceed. Start polls the ready flag at the end of each frame. LoadNextScene then
 * resets the stored "loadAds" value, restores level data, sets the tutorial flag, enables
 * itemManager and schedules ForceLoad as a 15-second fallback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    public class StartupLanguageLoader : MonoBehaviour 
    {
        public ItemManager itemManager;
        
        public const float maxDelayTimeBeforeLoad = 3f;
        public LoadingController loadController;

        public string firstScenceName;

        private int loadDoneCounter = 0;

        private void Awake()
        {
            Application.targetFrameRate = 60;
        }

        private IEnumerator Start() 
        {
            while(!LocalizationManager.Instance.GetIsReady())
            {
                yield return new WaitForEndOfFrame();
            }

            LoadNextScene();
        }

        private void LoadNextScene()
        {
            MGEncryptedData.SetInt("loadAds", 0, true, true);
            LevelItem.restoreLevel();
            GameContext.Instance.isTutorial = Player.IsFirstToutorial();

            itemManager.enabled = true;

            // Fallback that enables loading after 15 seconds. It is cancelled if the counter
            // reaches 1 first.
            Invoke("ForceLoad", 15);

            // Loading is enabled once loadDoneCounter reaches 1.
            OnLoadDone();
        }

        /// <summary>
        /// LoadNextScene calls this once, right after scheduling the fallback. The counter goes
        /// from 0 to 1 on that call and loading is enabled in the same frame, so the fallback
        /// matters only if that call never happens.
        /// </summary>
        private void OnLoadDone()
        {
            loadDoneCounter++;

            if (loadDoneCounter >= 1)
            {
                CancelInvoke("ForceLoad");

                if (loadController != null)
                {
                    loadController.loadEnable = true;
                }
            }
        }

        /// <summary>
        /// Reached through Invoke by its name string, so renaming the method silently disables the
        /// fallback.
        /// </summary>
        private void ForceLoad()
        {
            Debug.LogError("ForceLoad");
            if (loadController != null)
            {
                loadController.loadEnable = true;
            }
        }
    }
}
