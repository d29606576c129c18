/*
 * Button handlers for the defeat popup: replay hides the popup and reloads the Level scene, revive
 * goes through web ads or the player's own ad revive depending on the build flag, and home
 * restores the offline level before loading Home.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDefeatManager : MonoBehaviour
{
    void OnEnable()
    {
    }

    public void OnReplayClick()
    {
        GameManager.Instance.DefeatPopup.SetActive(false);
        // The state is set back to Playing before the reload.
        GameManager.state = GameManager.State.Playing;
        WaitScene.Instance.LoadScene("Level");

    }
    public void OnReviveClick()
    {
        if (GameDistribution.GDBuild)
        {
            WebHelpers.Instance.ShowReviveAds();
        }
        else
        {
            Player.Instance.ReviveWithAds();
        }
    }

    public void OnHomeClick()
    {
        if (GameDistribution.GDBuild)
        {
            WebHelpers.Instance.ViewInterstitial();
        }
        Debug.Log("Restoring level from UIDefeatManager.cs");
        LevelItem.restoreOfflineLevel();
        WaitScene.Instance.LoadScene("Home");
        
    }
    public void OnInstallClick()
    {
    }
}
