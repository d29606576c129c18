/*
 * Test harness that keeps a boss with it across scene loads and spawns an active copy at the
 * origin whenever the campaign scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MGBossTest : MonoBehaviour
{
    public GameObject bossInstance;

    public bool loadBuffer = true;

    public bool loadOnAwake = true;

    public bool playerCanShoot = true;

    public static MGBossTest instance;

    private void Awake()
    {
        MGEffectManager.Init();

        if (bossInstance != null)
        {
            instance = this;
            bossInstance.SetActive(false);

            // A scene object is moved under this persistent object so it survives the loads; a
            // prefab asset has no valid scene and stays where it is.
            if (bossInstance.scene.IsValid()) bossInstance.transform.SetParent(this.transform);

            DontDestroyOnLoad(this.gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        if (loadOnAwake)
            if (loadBuffer)
                SceneManager.LoadScene(0);
            else
                SceneManager.LoadScene("BossCampaign");
    }

    /// <summary>
    /// Buffer forwards to LoadStart and Home forwards to BossCampaign; only BossCampaign spawns the
    /// boss.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (bossInstance != null)
        {
            if (scene.name == "Buffer") SceneManager.LoadScene("LoadStart");

            if (scene.name == "BossCampaign")
            {
                Instantiate(bossInstance, Vector3.zero, Quaternion.identity).SetActive(true);
            }

            if (scene.name == "Home") SceneManager.LoadScene("BossCampaign");
        }
    }
}
