/*
 * While this quit panel is active the game is paused and time frozen; disabling it, by any route,
 * puts back Playing and normal time.
 */
using UnityEngine;

public class UIQuitGameManager : MonoBehaviour
{
	void OnEnable(){
		GameManager.state = GameManager.State.Pause;
		Time.timeScale = 0;
	}
	void OnDisable(){
		GameManager.state = GameManager.State.Playing;
		Time.timeScale = 1;
	}
	public void OnYesClick(){
		Debug.Log("Restoring level from UIQuitGameManager.cs");
        LevelItem.restoreOfflineLevel();
        
		// Deactivating fires OnDisable, so time scale returns to 1 before Home loads.
		this.gameObject.SetActive (false);
		WaitScene.Instance.LoadScene ("Home");
    }
	public void OnNoClick(){
		this.gameObject.SetActive (false);
        GameManager.Instance.ResumePause();
	}
	public void OnInstallClick(){
		this.gameObject.SetActive (false);
		Application.Quit ();
	}

	private void OnApplicationQuit(){
	}
}
