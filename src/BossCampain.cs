using System.Collections;
using UnityEngine;

public class BossCampain : MonoBehaviour
{
    private WaitForSeconds waitSound;

    private void Awake()
    {
        waitSound = new WaitForSeconds(5f);
    }

    /// <summary>
    /// Replays the sound every 5 seconds while isBossWorld holds; each pass starts a new coroutine.
    /// </summary>
    private IEnumerator Start()
    {
        yield return waitSound;
        if (GameManager.Instance.isBossWorld)
        {
            SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_TRANSFORM10);
            StartCoroutine(Start());
        }
    }

    /// <summary>
    /// Destroying the last boss object puts the game into WaitWin in boss stages; while a twin, or
    /// the clone that takes over from it, is still up, the fight goes on.
    /// </summary>
    public void OnDestroy()
    {
        foreach (BossCampain other in FindObjectsOfType<BossCampain>())
        {
            if (other != this)
            {
                return;
            }
        }
        if (GameManager.Instance.bossCampaign || GameManager.Instance.isBossWorld) GameManager.state = GameManager.State.WaitWin;
    }
}
