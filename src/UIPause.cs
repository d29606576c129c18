/*
 * Runs the in-game pause panel. PauseActive freezes time and silences the audio listener, and the
 * buttons resume play, return to a menu scene, or toggle sound and music. On resume, if the hidden
 * config panel is open, its text fields override the level, the bullet level, the ship type and
 * two global flags before play continues. The sound and music toggles keep a local 0 or 1 copy,
 * update their button sprites and pass the value to SoundManager to be saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIPause : MonoBehaviour
{
    public GameObject ConfigPanel;
    InputField LevelInput, BulletLevelInput, BulletTypeInput, DestroyInput, InvincibleInput;

    public bool endless;

    public bool bossLevel = false;

    public Button btnResume, btnMenu, btnSound, btnMusic;
    public Sprite sprEnable, sprDisable;
    private Image imgSound, imgMusic, imgVibrate, imgDockItem;

    private int soundSetting, musicSetting;

    // Use this for initialization
    void Start()
    {
        ConfigPanel.SetActive(false);

        // Each field is found by child order, taking the panel's child i and then that child's
        // first child, so reordering the panel breaks these lookups.
        LevelInput = ConfigPanel.transform.GetChild(0).GetChild(0).GetComponent<InputField>();
        BulletLevelInput = ConfigPanel.transform.GetChild(1).GetChild(0).GetComponent<InputField>();
        BulletTypeInput = ConfigPanel.transform.GetChild(2).GetChild(0).GetComponent<InputField>();
        DestroyInput = ConfigPanel.transform.GetChild(3).GetChild(0).GetComponent<InputField>();

        btnResume.onClick.AddListener(() => { ClickResume(); });
        btnMenu.onClick.AddListener(() => { ClickMenu(); });
        btnSound.onClick.AddListener(() => { ClickSound(); });
        btnMusic.onClick.AddListener(() => { ClickMusic(); });

        imgSound = btnSound.GetComponent<Image>();
        imgMusic = btnMusic.GetComponent<Image>();

        // The sprites are synced once here from the saved preferences; after that only the click
        // handlers change them.
        soundSetting = SoundManager.instance.GetSoundPref();
        musicSetting = SoundManager.instance.GetMusicPref();

        if (soundSetting == 0)
        {
            imgSound.sprite = sprDisable;
        }
        else
        {
            imgSound.sprite = sprEnable;
        }

        if (musicSetting == 0)
        {
            imgMusic.sprite = sprDisable;
        }
        else
        {
            imgMusic.sprite = sprEnable;
        }

        // The menu button is shown only in the Level scene.
        btnMenu.gameObject.SetActive(SceneManager.GetActiveScene().name.Equals("Level"));
    }

    public void PauseActive()
    {
        // Calls outside the Playing state are ignored.
        if (GameManager.state != GameManager.State.Playing)
            return;
        // A timeScale of 0 freezes time-based updates, and an AudioListener.volume of 0 silences
        // every source at once; ClickResume and ClickMenu restore both.
        Time.timeScale = 0.0f;
        ItemManager.isPause = true;
        AudioListener.volume = 0;
        this.gameObject.SetActive(true);
    }

    public void ClickResume()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        Time.timeScale = 1.0f;
        ItemManager.isPause = false;
        AudioListener.volume = SoundManager.MAX_VOLUME;

        if (ConfigPanel.activeInHierarchy)
        {
            // Empty fields fall back to the current level, bullet level 1, ship type 1 and both
            // flags off. Resuming with the panel open but empty therefore still sets bullet level
            // 1 and ship 1 in the Level scene.
            int overrideLevel = GameManager.levelScene;
            int bulletLevel = 1;
            int bulletType = 1;
            bool destroy = false;
            bool invincible = false;
            if (LevelInput.textComponent.text.Length > 0)
                overrideLevel = int.Parse(LevelInput.textComponent.text + " ");
            if (BulletLevelInput.textComponent.text.Length > 0)
                bulletLevel = int.Parse(BulletLevelInput.textComponent.text + " ");
            if (BulletTypeInput.textComponent.text.Length > 0)
                bulletType = int.Parse(BulletTypeInput.textComponent.text + " ");
            if (DestroyInput.textComponent.text.Length > 0)
                destroy = (int.Parse(DestroyInput.textComponent.text + " ") > 0);
            if (DestroyInput.textComponent.text.Length > 0)
                invincible = (int.Parse(DestroyInput.textComponent.text + " ") > 0);

            // Any positive level is also written to the player record and saved, even when it
            // equals the current level.
            if (overrideLevel > 0)
            {
                Debug.Log(overrideLevel + "LEVEL OVERRIDED");
                GameManager.levelScene = overrideLevel;
                Global.player.level = overrideLevel;
                Data.Instance.SaveData(Global.player);
            }

            ConfigPanel.SetActive(false);

            if (bulletLevel > 0)
            {
                if (SceneManager.GetActiveScene().name.Equals("Level"))
                    FindObjectOfType<PlayerController>().levelBull = bulletLevel;
            }

            // Ship types 0 to 10 are accepted, and the new ship keeps the bullet level set just
            // above.
            if (bulletType > -1 && bulletType < 11)
            {
                if (SceneManager.GetActiveScene().name.Equals("Level"))
                {
                    Player player = FindObjectOfType<Player>();
                    player.SetShip(bulletType, player.transform.GetComponent<PlayerController>().levelBull);
                }
            }

            // Both flags are written on every resume with the panel open, so an empty field turns
            // them off.
            Player.isInvincible = invincible;
            GameManager.canDeleteAll = destroy;
        }

        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// Clears the per-run item flags and trial ids and restores audio and time. It then loads the
    /// scene for the current mode, checking boss world first, then event, and otherwise Home.
    /// </summary>
    void ClickMenu()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        ItemManager.activeBoom = false;
        ItemManager.activeInvi = false;
        ItemManager.isInvi = false;
        ItemManager.life = false;
        ItemManager.powerUp = false;
        ItemManager.superPower = false;

        ItemManager.shipTryNow = 0;
        ItemManager.skinTryNow = 0;
        ItemManager.miniShipTryNow = 0;

        AudioListener.volume = SoundManager.MAX_VOLUME;
        ItemManager.isPause = false;
        GameManager.difficultLevelCampaign = 0;
        LevelItem.restoreOfflineLevel();
        // Time.timeScale carries across scene loads, so it must be reset here or the next scene
        // would start frozen.
        Time.timeScale = 1;
        this.gameObject.SetActive(false);
        if (GameManager.Instance.isBossWorld)
        {
            SceneManager.LoadScene("BossWorldLoopy");
        }
        else if (GameManager.Instance.isEvent)
        {
            SceneManager.LoadScene("Event");
        }
        else
        {
            SceneManager.LoadScene("Home");
        }
    }

    private void ClickSound()
    {
        if (soundSetting == 0)
        {
            soundSetting = 1;
            imgSound.sprite = sprEnable;

            // The player's own audio source is muted here too, because SoundManager only changes
            // its three sources.
            if (Player.Instance != null)
                Player.Instance.audioSource.mute = false;
        }
        else
        {
            soundSetting = 0;
            imgSound.sprite = sprDisable;
            if (Player.Instance != null)
                Player.Instance.audioSource.mute = true;
        }

        SoundManager.instance.SetSoundPref(soundSetting);
        // The click plays after the new preference is applied, so it is silent when sound has just
        // been turned off.
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
    }

    private void ClickMusic()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        // Only 0 and 1 toggle; any other value is passed to SetMusicPref unchanged, and that
        // method treats it as on.
        if (musicSetting == 0)
        {
            musicSetting = 1;
            imgMusic.sprite = sprEnable;
        }
        else if (musicSetting == 1)
        {
            musicSetting = 0;
            imgMusic.sprite = sprDisable;
        }

        SoundManager.instance.SetMusicPref(musicSetting);
    }

    /// <summary>
    /// Resets a smaller set of item flags than ClickMenu and loads Home through WaitScene instead
    /// of SceneManager.
    /// </summary>
    void ClickQuit()
    {
        SoundManager.instance.PlaySoundUI(GAMESTATE.SOUND_CLICK, false);
        ItemManager.activeBoom = false;
        ItemManager.activeInvi = false;
        ItemManager.life = false;
        ItemManager.startShip = 0;
        GameManager.difficultLevelCampaign = 0;
        Singleton<WaitScene>.Instance.LoadScene("Home");
    }
}
