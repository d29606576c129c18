/*
 * Copies levelScene and difficultLevelBoss into GameManager's static fields, then loads the
 * BossCampaign scene; being static, the values outlast the scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MGSetBoss : MonoBehaviour {

    public static MGSetBoss instance;

    public int levelScene = 21;
    public int difficultLevelBoss = 1;

    void Awake ()
    {
        instance = this;
    }

    public void Load ()
    {
        GameManager.levelScene = levelScene;
        GameManager.difficultLevelBoss = difficultLevelBoss;
        SceneManager.LoadScene ("BossCampaign");
    }
}
