/*
 * Starts loading one scene asynchronously on Start. The scene comes from the first flag that is
 * set, in the order endless, boss, multi, fourPlayer, tournament, isEvent, and is "Level" when
 * none of them is set. GAMESTATE.isPvP is set true only for the multiplayer and four-player
 * scenes, and the multiplayer scene also sets ItemManager.isLoadingMulti. Update fills the
 * attached Image with the load progress and sets it full once loading is done.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LoadingController : MonoBehaviour
{
    AsyncOperation checkLoad;
    Image imageUi;
    internal bool loadEnable;
    public bool endless;
    public bool boss;
    public bool multi;
    public bool fourPlayer;
    public bool tournament;
    public bool isEvent;

    void Start()
    {
        imageUi = GetComponent<Image>();
        if (endless)
        {
            // Each scene name has to match a scene in the build settings for LoadSceneAsync to
            // find it.
            checkLoad = SceneManager.LoadSceneAsync("EndLess");
            GAMESTATE.isPvP = false;

        }
        else
        {
            if (boss)
            {
                checkLoad = SceneManager.LoadSceneAsync("BossCampaign");
                GAMESTATE.isPvP = false;
            }
            else
            {
                if (multi)
                {
                    checkLoad = SceneManager.LoadSceneAsync("MultiPlayerGame");
                    ItemManager.isLoadingMulti = true;
                    GAMESTATE.isPvP = true;

                }
                else
                {
                    if (fourPlayer)
                    {
                        checkLoad = SceneManager.LoadSceneAsync("4PlayerGame");
                        GAMESTATE.isPvP = true;

                    }
                    else
                    {
                        if (tournament)
                        {
                            checkLoad = SceneManager.LoadSceneAsync("GameTournament");
                            GAMESTATE.isPvP = false;

                        }
                        else
                        {
                            if (isEvent)
                            {
                                checkLoad = SceneManager.LoadSceneAsync("LevelEvent");
                                GAMESTATE.isPvP = false;

                            }
                            else
                            {
                                checkLoad = SceneManager.LoadSceneAsync("Level");
                                GAMESTATE.isPvP = false;

                            }

                        }
                    }
                }
            }
        }

    }

    void Update()
    {
        // checkLoad is assigned in Start, which Unity runs before the first Update. While loading,
        // the fill follows progress from 0 toward 1; once the operation is done, the fill is set
        // to exactly 1.
        if (!checkLoad.isDone)
        {
            imageUi.fillAmount = checkLoad.progress;
        }
        else
        {
            imageUi.fillAmount = 1;
        }
    }

}
