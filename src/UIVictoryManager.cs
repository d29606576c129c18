/*
 * Victory screen: it shows either the continue buttons or the end-of-levels buttons, depending on
 * whether levelScene has reached the cap stored under maxTryNowLevel (default 50). Start adds the
 * round's deltaScore to the score, advances the level by one up to that cap, and saves the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVictoryManager : MonoBehaviour
{
    public GameObject GroupEndLevelButton;
    public GameObject GroupRemainLevelButton;

    public		Text		txtGold;
	void OnEnable(){
		// At or past the cap there is no next level to offer.
		if (GameManager.levelScene >= PlayerPrefs.GetInt ("maxTryNowLevel", 50)) {
			GroupRemainLevelButton.SetActive(false);
			GroupEndLevelButton.SetActive (true);
		}
		else {
			// Start runs after the first OnEnable and overwrites this text with the score.
			txtGold.text = ItemManager.Instance.gold.ToString ();
            GroupRemainLevelButton.SetActive(true);
			GroupEndLevelButton.SetActive(false);


        }
    }
	void Start(){
        if (GameDistribution.GDBuild)
        {
            GameDistribution.Instance.ShowAd();
        }
        // The score grows once per Start, so only the first showing of this object adds
        // deltaScore.
        GameManager.Instance.score += GameManager.Instance.deltaScore;
		Global.player.score = GameManager.Instance.score;
		txtGold.text = GameManager.Instance.score.ToString();
		// With a cap of 50, level 49 gives next 50, which is saved; level 50 gives 51, clamped to
		// 50, which is not greater, so nothing is saved.
		int nextLevel = GameManager.levelScene + 1;
		if (nextLevel >= PlayerPrefs.GetInt("maxTryNowLevel",50))
			nextLevel = PlayerPrefs.GetInt("maxTryNowLevel",50);
		if (nextLevel > GameManager.levelScene) {
			GameManager.levelScene = nextLevel;
			Global.player.level = GameManager.levelScene;
			Data.Instance.SaveData (Global.player);
		}
		if (GameContext.Instance.isTutorial)
			Player.PassFirstToutorial ();

    }

    public void OnNextClick(){
		WaitScene.Instance.LoadScene ("Level");
    }

	public void OnShareClick()
    {
        WebHelpers.Instance.Share();
    }

	public void OnInstallClick(){
    }
	public void OnHomeClick()
	{
	    LevelItem.restoreOfflineLevel();
	    WaitScene.Instance.LoadScene ("Home");
    }

}
