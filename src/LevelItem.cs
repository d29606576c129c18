/*
 * Runs one button on a level-select map. Start compares its level with GameManager.levelScene to
 * show it as locked or unlocked. It makes the recommended or current level pulse through Update,
 * scrolls the parent toward that item, and spawns a star view from the stored PassCampaign value.
 * ClickLevel backs up progress, saves the player, clamps the difficulty and loads the Level scene.
 * The static restore helpers and setLevel raise levelScene back to the backup when the backup is
 * higher, then save. Getpicture builds a picture path with optional query parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LevelItem : MonoBehaviour {
    private Color color;
    public int level;
    bool isClicked = false;
    bool isFade = false;
    bool active = true;
    /// <summary>
    /// Set to +1 while alpha rises and -1 while it falls. Update flips it at the bounds.
    /// </summary>
    int fadeDirection = 1;
    public Image img;
    public GameObject obMove;
    public GameObject star;
    private AsyncOperation checkLoad;

    public Sprite deActive;
    public Sprite activeSprite;
    public Text mesh;
    bool checkAvata;
    GameObject avataFriend;
    private Sprite avatar;

    Transform mTransform;

    public Button btnLevel;

   void Awake()
   {
       mTransform = transform;
       btnLevel.onClick.AddListener(() =>
           {
               ClickLevel();
           });
   }

   void Start()
   {
        isClicked = false;
        color = img.color;
        color.a = 0.3f;
        if (GameManager.levelScene < level)
        {
            img.sprite = deActive;
            mesh.text = "";
            active = false;
            // Locked levels get their PassCampaign value reset to 0, which the star view below
            // then shows.
            PlayerPrefs.SetInt("PassCampaign" + level, 0);
        }
        else
        {
            img.sprite = activeSprite;
            mesh.text = "" + level;
            mesh.color = Color.white;
            

        }
        // Clearing the flag means items whose Start runs later fall to the else branch, so the
        // current level can still pulse as well.
        if(ItemManager.isBackSelectLV == true)
        {
            if(level == ItemManager.levelShowRecommend)
            {
                color.a = 1;
                isFade = true;
                if (level > 4 && mTransform.parent.localPosition.y <= 0)
                {
                    Vector3 pos = mTransform.parent.position;
                    // Example: item localPosition.y = -600 jumps the parent to y 3, then tweens it
                    // to y 6 over 2 seconds.
                    pos.y = mTransform.localPosition.y * -1 / 200;
                    mTransform.parent.position = pos;

                    mTransform.parent.DOMoveY(mTransform.localPosition.y * -1 / 100, 2).SetEase(Ease.OutCubic);
                }
                ItemManager.isBackSelectLV = false;
            }
        }
        else if(GameManager.levelScene == level)
        {
            // The current level's PassCampaign is reset to 0, except at MAX_LEVEL.
            if(level !=  SyncDataUtil.MAX_LEVEL)
                PlayerPrefs.SetInt("PassCampaign" + level, 0);
            color.a = 1;
            isFade = true;
            if(level > 4)
            {
                Vector3 pos = mTransform.parent.position;
                pos.y = mTransform.localPosition.y * -1 / 200;
                mTransform.parent.position = pos;

                mTransform.parent.DOMoveY(mTransform.localPosition.y * -1 / 100, 2).SetEase(Ease.OutCubic);
            }
        }

        GameObject starView = Instantiate(star, mTransform.position, Quaternion.identity);
        starView.transform.SetParent(mTransform, false);
        starView.transform.localPosition = new Vector3(0f, -15f, 0f);
        starView.GetComponent<StarOfLevel>().Show(PlayerPrefs.GetInt("PassCampaign" + level, 1));
    }

    void ShowFriend()
	{
	    
	}

    void ShowListFriend()
    {
        
    }

    // update
    void Update()
    {
        if (isFade)
        {
            color.a += Time.deltaTime * fadeDirection * 2;
            // Alpha oscillates between about 0.4 and 1 at 2 units per second, so each sweep takes
            // roughly 0.3 seconds.
            if (color.a >= 0.99f)
            {
                fadeDirection = -1;
            }
            if (color.a <= 0.399f)
                fadeDirection = 1;

            img.color = color;
        }
    }

    public void ClickLevel()
    {
        // isClicked blocks repeated clicks while the scene load is pending.
        if(isClicked == false)
        {
            isClicked = true;
            GameManager.backupLevelScene = GameManager.levelScene;
            Global.player.backupLevel = GameManager.backupLevelScene;
            Debug.Log("DATA - " + Global.player.backupLevel + " - " + Global.player.level + " - " + Global.player.coin + " - " + Global.player.sound + " - " + Global.player.music);
            Data.Instance.SaveData(Global.player);
            // PassCampaign defaults to 1 when unset. Stored values above 2 are clamped, so 3
            // becomes 2.
            GameManager.difficultLevelCampaign = PlayerPrefs.GetInt("PassCampaign" + level, 1);
            if(GameManager.difficultLevelCampaign > 2)
            {
                GameManager.difficultLevelCampaign = 2;
            }
            SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
            // Locked levels have already saved and played the click before returning here.
            // isClicked stays true, so later clicks do nothing.
            if (active == false)
                return;
            GameManager.levelScene = level;
            Global.player.level = level;

            // Replaying an earlier level saves again with level below backupLevel, so the higher
            // backup is kept on record.
            if(Global.player.backupLevel > Global.player.level)
            {
                Data.Instance.SaveData(Global.player);
            }

            Singleton<WaitScene>.Instance.LoadScene("Level");
        }
    }

    public static void restoreOfflineLevel()
    {
        if(GameManager.backupLevelScene > GameManager.levelScene)
        {
            GameManager.levelScene = GameManager.backupLevelScene;
            Global.player.level = GameManager.levelScene;
            Data.Instance.SaveData(Global.player);
        }
    }

    public static void restoreLevel()
    {
        // Both values are reloaded from Global.player before comparing, unlike
        // restoreOfflineLevel, which uses the in-memory GameManager values.
        GameManager.backupLevelScene = Global.player.backupLevel;
        GameManager.levelScene = Global.player.level;
        Debug.Log(GameManager.backupLevelScene + " - " + GameManager.levelScene);
        if(GameManager.backupLevelScene > GameManager.levelScene)
        {
            GameManager.levelScene = GameManager.backupLevelScene;
            Global.player.level = GameManager.levelScene;
            Data.Instance.SaveData(Global.player);
        }
    }

    public static void setLevel()
    {
        Debug.Log(GameManager.backupLevelScene + " - " + GameManager.levelScene);
        if (GameManager.backupLevelScene > GameManager.levelScene)
        {
            GameManager.levelScene = GameManager.backupLevelScene;
            Global.player.level = GameManager.levelScene;
            Data.Instance.SaveData(Global.player);
        }

        // Navigation to Home happens only when called from the LoadStart scene.
        if(SceneManager.GetActiveScene().name.Equals("LoadStart"))
        {
            Singleton<WaitScene>.Instance.LoadScene("Home");
        }
    }

    void GoPlayScene()
    {
        GameManager.levelScene = level;
        if (GameManager.levelScene == 1)
        {
            TSingleton<GameContext>.Instance.isTutorial = false;
        }
    }

    public void Setimagewithid(string id)
    {

    }
    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        // Example: Getpicture("42", 50, null, "square") returns
        // "/42/picture?g&width=50&type=square". With no options it returns "/42/picture".
        string url = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : "";
        query += height != null ? "&height=" + height.ToString() : "";
        query += type != null ? "&type=" + type : "";
        query += onlyURL ? "&redirect=false" : "";
        if (query != "") url += ("?g" + query);

        return url;
    }


}
