/*
 * Pause and settings buttons during play; pause freezes time, audio and gameplay, while settings
 * only opens the same panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlay : MonoBehaviour {


	public UIPause pausePanel;
    public void ClickPause () {
        // Pause is ignored before the second move, while waiting for a win, or in the tutorial; no
        // click sound plays in those cases.
        if(GameManager.Instance.countMove < 2 || GameManager.state == GameManager.State.WaitWin || TSingleton<GameContext>.Instance.isTutorial)
        {
            return;
        }
		SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK,false);
        if(GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        
        // A zero time scale makes Time.deltaTime 0, so deltaTime-driven counters stop.
        Time.timeScale = 0;
        ItemManager.isPause = true;
        AudioListener.volume = 0;
        pausePanel.gameObject.SetActive(true);
    }

	public void ClickSettings()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        pausePanel.gameObject.SetActive(true);
    }
}
