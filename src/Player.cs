/*
 * Runs the player ship: it shows one ship model and one mini ship, sizes the laser and flame
 * visuals from the bullet level in PlayerController, and decides what a hit from an "Ebull"-tagged
 * trigger does. Immunity comes from several flags (safeLife, safeLifeShieldBomb, the static
 * isInvincible and ItemManager.isInvi). Timed Invoke calls set and clear them: the safe zone lasts
 * 3 s, the ship-8 shield 4 s and post-hit invisibility 2 s. A hit first spends ItemManager.life,
 * then a ship-10 relife or an endless life, and only then kills the ship. In the tutorial the ship
 * instead respawns after one second. Heat and goo reported during a frame are applied once in
 * LateUpdate and pushed to the HUD.
 */
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour
{
    public AudioSource audioSource;
    /// <summary>
    /// Cached in Awake from PlayerController.Instance; GetTypeShip fetches it again if it is still
    /// null.
    /// </summary>
    private PlayerController playerCtrl;
    public GameObject explo;
    /// <summary>
    /// Indexed by ship type, zero-based, so ChangePlayer leaves exactly one active. Type 4 uses the
    /// Ship5 fields, type 8 the Ship9 fields and type 9 the Ship10 fields.
    /// </summary>
    public GameObject[] playerType;
    public GameObject exTakeBonus;
    /// <summary>
    /// Indexed by mini-ship type minus one; type 0 means the current mini ships are left as they
    /// are.
    /// </summary>
    public GameObject[] miniShip;

    [Header("Ship5")]
    public LineRenderer[] lazeMain;
    public LineRenderer[] lazeVien;
    public GameObject[] laserSkills;

    [Header("Ship9")]
    public Transform ship9MainFire;
    public Transform ship9HeadFire;

    [Header("Ship10")]
    public Ship10Controller ship10Controller;
    public LineRenderer lazeMainLeft10;
    public LineRenderer lazeMainRight10;
    public LineRenderer lazeVienLeft10;
    public LineRenderer lazeVienRight10;
    /// <summary>
    /// Set by Relife and counted down in Update through fadeTime; while it is true,
    /// DeactiveSafeZone leaves the safe-zone object visible.
    /// </summary>
    private bool fade;
    private bool isDie;
    /// <summary>
    /// Local position captured in Start after ChangePlayer; tutorial and ad revivals put the ship
    /// back here.
    /// </summary>
    Vector3 savePosition;
    public GameObject safeZone;
    bool endless;
    public GameObject safeSpaceShip8;
    /// <summary>
    /// Cooldown gate for ActiveShield; Check clears it 14 to 21 whole seconds later, because
    /// Random.Range with ints excludes the maximum.
    /// </summary>
    bool checkActive = false;
    /// <summary>
    /// Checked by OnTriggerEnter2D; while true, enemy bullets pass through the ship harmlessly.
    /// </summary>
    private bool safeLife = false;
    /// <summary>
    /// Set only through ActiveShieldBomb; ChangePlayer resets it to false for every type except 8.
    /// </summary>
    private bool safeLifeShieldBomb = false;
    public bool SafeLife
    {
        get
        {
            return safeLife;
        }
    }

    private float fadeTime = 2f;
    private static Player mInstance;
    /// <summary>
    /// Falls back to a scene search when read before Awake has run; it returns null if no Player
    /// exists.
    /// </summary>
    public static Player Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<Player>();
            }

            return mInstance;
        }
    }

    /// <summary>
    /// In the tutorial this grants one power-up and one super power; PassFirstToutorial takes them
    /// back.
    /// </summary>
    void Awake()
    {
        mTransform = transform;
        mInstance = this;
        playerCtrl = PlayerController.Instance;
        audioSource = gameObject.GetComponent<AudioSource>();
        // Holds the Collider2D typed as Component, so callers must cast it to use collider
        // members.
        col3D = GetComponent<Collider2D>();
        startPos = mTransform.position;
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            ItemManager.powerUp = true;
            ItemManager.numPower = 1;
            ItemManager.superPower = true;
            ItemManager.numSuper = 1;
        }
    }

    Transform mTransform;
    internal Component col3D;

    public static float[] relativeDpsSingle = new float[] { 0f, 0.1f, 0.3f, 0.4f, 0.6f, 0.7f, 0.8f, 1f, 1.2f, 1.4f };
    public static float[] relativeDpsMulti = new float[] { 0f, 0.2f, 0.2f, 0.3f, 0.5f, 0.6f, 0.7f, 0.8f, 1.1f, 1.3f };
    // The ship starts at a normal 25º, between frozen at 0º and burned (MGCanvasHUD).
    internal float temperature = 25f;
    /// <summary>
    /// Static, so every Player shares the same value.
    /// </summary>
    internal static float gooPerHit = 1f;
    internal float goo;
    float tempInFrame;
    float gooInFrame;
    MGCanvasHUD hud;

    public void AddTempInFrame(float temp)
    {
        // Of all the heat or cold a frame brings, only the strongest change counts; LateUpdate
        // applies it.
        if (Mathf.Abs(temp) > Mathf.Abs(tempInFrame))
        {
            tempInFrame = temp;
        }
    }

    /// <summary>
    /// Only the largest positive amount in a frame counts. Because gooInFrame starts each frame at
    /// 0, negative amounts are ignored. Example: 0.5 then 1 in one frame adds 1.
    /// </summary>
    public void AddGooInFrame(float amount)
    {
        if (amount > gooInFrame)
        {
            gooInFrame = amount;
        }
    }

    /// <summary>
    /// Unity calls this after every Update of the frame, so all contributions collected so far are
    /// applied together. Resetting them makes the next frame start from zero. Neither temperature
    /// nor goo is clamped here.
    /// </summary>
    void LateUpdate()
    {
        temperature += tempInFrame;
        goo += gooInFrame;
        tempInFrame = 0f;
        gooInFrame = 0f;
        // SetTemperature keeps its last value for a negative argument, so below 0º shows as 0º.
        if (hud != null)
        {
            hud.SetTemperature(Mathf.Max(temperature, 0f), goo);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start applies ItemManager.startShip only in plain modes: not boss campaign, multiplayer,
        // four-player PvP or event.
        audioSource.mute = !Global.player.sound;
        hud = FindObjectOfType<MGCanvasHUD>();
        endless = GameManager.Instance.endless;
        if (!GameManager.Instance.bossCampaign && !GameManager.Instance.multiPlayer && !GameManager.Instance.fourPvP && !GameManager.Instance.isEvent)
        {
            playerCtrl.UpdateLevelBull(ItemManager.startShip);
            ChangePlayer(ItemManager.startShip);
            ChangeMiniShip(ItemManager.miniShipTryNow);
            // Reset after use, so a later Start without a new choice builds ship type 0.
            ItemManager.startShip = 0;
        }
        savePosition = mTransform.localPosition;
        if (ItemManager.life)
        {
            safeZone.SetActive(true);
        }
        // The stored CardPower level, defaulting to 0, raises the bullet level once per Start.
        playerCtrl.LevelBullUp(PlayerPrefs.GetInt("CardPower", 0));
    }
    /// <summary>
    /// Shows the ship-8 shield with immunity for 4 s. It cannot be retriggered until Check runs, so
    /// calls during the cooldown do nothing.
    /// </summary>
    public void ActiveShield()
    {
        if (!checkActive)
        {
            safeSpaceShip8.SetActive(true);
            Invoke("DeactiveShield", 4f);
            Invoke("Check", Random.Range(14, 22));
            checkActive = true;
            safeLife = true;
        }
    }
    public void ActiveShieldBomb(bool safe)
    {
        safeLifeShieldBomb = safe;
    }
    /// <summary>
    /// Ends both the 4 s shield from ActiveShield and the 2 s window from Invisiable, whichever was
    /// scheduled.
    /// </summary>
    void DeactiveShield()
    {
        safeSpaceShip8.SetActive(false);
        // A safe zone still showing keeps the ship immune until DeactiveSafeZone ends it.
        safeLife = IsInvoking("DeactiveSafeZone");
    }
    /// <summary>
    /// This gives two seconds of immunity through safeLife, or longer while a safe zone shows.
    /// DeactiveShield also hides the ship-8 shield object, which clears that shield early if it is
    /// active.
    /// </summary>
    public void Invisiable()
    {
        safeLife = true;
        Invoke("DeactiveShield", 2f);
    }
    void Check()
    {
        checkActive = false;
    }
    /// <summary>
    /// Only counts the Relife fade down; after 3 s fade turns false again.
    /// </summary>
    void Update()
    {
        if (fade)
        {
            fadeTime -= Time.deltaTime;
            if (fadeTime <= 0f)
            {
                fade = false;
            }
        }
    }

    /// <summary>
    /// Stores the level in levelBulletSave as well. Type 9 re-applies ChangeLife when the ship-10
    /// endless pref reads 2, which OnTriggerEnter2D writes when ship 10 spends its relife in
    /// endless mode.
    /// </summary>
    public void SetShip(int type, int level)
    {
        playerCtrl.typeBull = type;
        playerCtrl.levelBull = level;
        playerCtrl.levelBulletSave = level;
        ChangePlayer(playerCtrl.typeBull);
        if (playerCtrl.typeBull == 4)
        {
            SetLevelLaze(false);
        }
        if (playerCtrl.typeBull == 9)
        {
            if (PlayerPrefs.GetInt(GAMESTATE.STATE_GUN10_ENDLESS, 1) == 2)
            {
                ship10Controller.ChangeLife();
            }
            SetLevelLaze10(false);
        }
        if(playerCtrl.typeBull == 8)
        {
            SetLevelLaze9(false);
        }
    }
    public bool IsDeath { get { return isDie; } }
    public int GetPower()
    {
        return playerCtrl.levelBull;
    }
    /// <summary>
    /// Fetches the controller again when it is missing, for example when called before Awake.
    /// </summary>
    public int GetTypeShip()
    {
        if (playerCtrl != null)
        {
            return playerCtrl.typeBull;
        }
        else
        {
            playerCtrl = PlayerController.Instance;
            return playerCtrl.typeBull;
        }
    }
    /// <summary>
    /// Maps a ship type and skill to an image index, with one base index per type and skill
    /// variants for some types. When twoPlayer is false the result moves up by one. Example: type
    /// 4, skill 2, one player gives 16 + 1 = 17. An unknown type gives 0 or 1, and an unlisted
    /// skill keeps the base index.
    /// </summary>
    public static int GetPvPShipImageIndex(int typeSpaceShip, int skill, bool twoPlayer)
    {
        var imgIndex = 0;
        switch (typeSpaceShip)
        {
            case 0:
                imgIndex = 0;
                if (skill == 1)
                {
                    imgIndex = 17;
                }
                if (skill == 2)
                {
                    imgIndex = 9;
                }
                if (skill == 3)
                {
                    imgIndex = 10;
                }
                break;
            case 1:
                imgIndex = 1;
                if (skill == 1)
                {
                    imgIndex = 11;
                }
                break;
            case 2:
                imgIndex = 2;
                if (skill == 1)
                {
                    imgIndex = 12;
                }
                break;
            case 3:
                imgIndex = 3;
                if (skill == 1)
                {
                    imgIndex = 15;
                }
                break;
            case 4:
                imgIndex = 4;
                if (skill == 1)
                {
                    imgIndex = 13;
                }
                if (skill == 2)
                {
                    imgIndex = 16;
                }
                break;
            case 5:
                imgIndex = 5;
                break;
            case 6:
                imgIndex = 6;
                if (skill == 1)
                {
                    imgIndex = 14;
                }
                break;
            case 7:
                imgIndex = 7;
                break;
            case 8:
                imgIndex = 8;
                break;
            case 9:
                imgIndex = 18;
                break;
        }
        if (!twoPlayer)
        {
            imgIndex++;
        }
        return imgIndex;
    }


    /// <summary>
    /// Restores default bullets and grants the 3 s safe zone. Fade and fadeTime keep the zone
    /// visible past DeactiveSafeZone, but ReCheck, also scheduled at 3 s, hides it regardless.
    /// </summary>
    public void Relife()
    {
        playerCtrl.SetDefaut();
        fade = true;
        ActiveSafeZone();
        fadeTime = 3f;
        Invoke("ReCheck", 3f);
        isDie = false;
        if (SingletonGame<PowerController>.Instance != null)
        {
            SingletonGame<PowerController>.Instance.UpdateText();
        }
    }

    public void ReCheck()
    {
        if (safeZone != null)
        {
            safeZone.SetActive(false);
        }
        else
        {
            Debug.LogError("safeZone nullllllllllllllllll");
        }
    }
    public void EndLife()
    {
        Invisiable();
    }

    /// <summary>
    /// Re-enables the collider; in endless mode it also hides the safe zone.
    /// </summary>
    public void EndLife2()
    {
        if (endless)
        {
            safeZone.SetActive(false);
        }
        GetComponent<Collider2D>().enabled = true;
    }

    /// Kiểm tra tutorial lần đầu
    /// where GameManager.levelScene = 0: map1-1
    public static bool IsFirstToutorial()
    {
        // True only until PassFirstToutorial writes the pref, and only on levelScene 0.
        return PlayerPrefs.GetInt("firstTutorialPass", 0) == 0 && GameManager.levelScene == 0;
    }

    /// <summary>
    /// Clears the tutorial power items and moves levelScene to 1. It saves the player and sets the
    /// pref, so IsFirstToutorial returns false from then on.
    /// </summary>
    public static void PassFirstToutorial()
    {
        ItemManager.powerUp = false;
        ItemManager.numPower = 0;
        ItemManager.superPower = false;
        ItemManager.numSuper = 0;
        GameManager.levelScene = 1;
        Data.Instance.SaveData(Global.player);
        PlayerPrefs.SetInt("firstTutorialPass", 1);
        TSingleton<GameContext>.Instance.isTutorial = false;
    }

    private Vector3 startPos;
    /// <summary>
    /// Explodes and hides the ship without touching lives or bullet level; RealiveOnTutorial brings
    /// it back one second later.
    /// </summary>
    private void DieOnTutorial()
    {
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_EXPLOSE1);
        Instantiate(explo, mTransform.position, Quaternion.identity);
        gameObject.SetActive(false);
        Invoke(nameof(RealiveOnTutorial), 1f);
    }
    /// <summary>
    /// Puts the ship back at savePosition, sets countMove to 2, reactivates it and grants the 3 s
    /// safe zone; ReviveWithAds reuses it.
    /// </summary>
    public void RealiveOnTutorial()
    {
        mTransform.localPosition = savePosition;
        GameManager.Instance.countMove = 2;
        gameObject.SetActive(true);
        ActiveSafeZone();
    }
    /// <summary>
    /// Static, so it affects every Player at once.
    /// </summary>
    public static bool isInvincible = false;
    /// <summary>
    /// A hit counts only for an "Ebull" tag with no immunity flag set, a living ship and no WaitWin
    /// or Win4Pvp state. Pause ignores all contacts.
    /// </summary>
    void OnTriggerEnter2D(Collider2D c)
    {
        if (GameManager.state == GameManager.State.Pause)
        {
            return;
        }
        if (!isInvincible && c.gameObject.tag == "Ebull" && !safeLifeShieldBomb && GameManager.state != GameManager.State.WaitWin && !isDie && !ItemManager.isInvi && !safeLife && GameManager.state != GameManager.State.Win4Pvp)
        {
            playerCtrl.isFireSheildStart = false;
            // Bullets carrying EBull get HitFlore; colliders that have an Enemy component skip
            // this call.
            if (c.GetComponent<Enemy>() == null)
            {
                if (c.GetComponent<EBull>() != null)
                {
                    c.GetComponent<EBull>().HitFlore();
                }
            }
            // The extra life that Start shows through safeZone. Spending it hides the zone and
            // leaves 2 s of immunity through EndLife.
            if (ItemManager.life)
            {
                if (TSingleton<GameContext>.Instance.isTutorial)
                {
                    DieOnTutorial();
                    return;
                }
                safeZone.SetActive(false);
                ItemManager.life = false;
                EndLife();
            }
            else
            {
                // The returned mode is discarded here.
                GameManager.Instance.GetGameMode();
                if (endless && GameManager.Instance.endlessLife > 0)
                {

                    // In endless mode ship 10 absorbs its first hit. It records the pref, calls
                    // ChangeLife and grants the safe zone without losing a life. Once isRelife is
                    // set, its skill restarts and normal life loss goes on.
                    if (playerCtrl.typeBull == 9)
                    {
                        ship10Controller.DisableSkill();
                        if (!ship10Controller.isRelife)
                        {
                            PlayerPrefs.SetInt(GAMESTATE.STATE_GUN10_ENDLESS, 2);
                            ship10Controller.ChangeLife();
                            ActiveSafeZone();
                            return;
                        }
                        else
                        {
                            ship10Controller.StopSkill();
                            ship10Controller.ReStartSkill();
                        }
                    }
                    if (TSingleton<GameContext>.Instance.isTutorial)
                    {
                        DieOnTutorial();
                        return;
                    }
                    ActiveSafeZone();
                    GameManager.Instance.LoseLife();
                    GameManager.Instance.SaveLife();
                    Instantiate(explo, mTransform.position, Quaternion.identity);
                    SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_EXPLOSE1);
                    // Halves the bullet level, rounding down after the shift. Levels 1 and 2
                    // become 0, 3 and 4 become 1, and 5 becomes 2. Level 0 gives -1 and is clamped
                    // to 0.
                    int levelAfterDeath = (playerCtrl.levelBull + 1) / 2 - 1;
                    if (levelAfterDeath < 0)
                    {
                        levelAfterDeath = 0;
                    }
                    playerCtrl.DownBull(levelAfterDeath);
                    if (playerCtrl.typeBull == 4)
                    {
                        SetLevelLaze(false);
                    }
                    EndLife();
                    if (SingletonGame<PowerController>.Instance != null)
                    {
                        SingletonGame<PowerController>.Instance.UpdateText();
                    }
                    // The count is read again after LoseLife. If lives remain, the hit ends here.
                    // Otherwise, single-player endless sets GameOver, and every case falls through
                    // to the death sequence below.
                    if (GameManager.Instance.endlessLife > 0)
                    {
                        return;
                    }
                    else if (!GameManager.Instance.multiPlayer && !GameManager.Instance.fourPvP)
                    {
                        GameManager.state = GameManager.State.GameOver;
                    }
                }
                // Outside endless mode ship 10 also gets one free relife before dying.
                if (!endless && playerCtrl.typeBull == 9)
                {
                    ship10Controller.DisableSkill();
                    if (!ship10Controller.isRelife)
                    {
                        ship10Controller.ChangeLife();
                        ActiveSafeZone();
                        return;
                    }
                }
                if (TSingleton<GameContext>.Instance.isTutorial)
                {
                    DieOnTutorial();
                    return;
                }
                SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_EXPLOSE1);
                Instantiate(explo, mTransform.position, Quaternion.identity);
                if (MGShipSkin.instance != null)
                {
                    MGShipSkin.instance.Explode();
                }
                // Blocks further hits until Relife or ReviveWithAds clears it.
                isDie = true;
                gameObject.SetActive(false);
                // Four-player PvP never sets GameOver from here. The ship only deactivates. A solo
                // endless run ends through ShowEndLess.
                if (!endless)
                {
                    if (!GameManager.Instance.fourPvP)
                    {
                        GameManager.state = GameManager.State.GameOver;
                    }
                }
                else if (GameManager.Instance.GetGameMode() == GamePlayMode.Endless)
                {
                    GameManager.Instance.ShowEndLess();
                }
            }
        }
    }
    /// <summary>
    /// Hides the defeat popup, resumes play and tells the convoy minigame, if present. It then
    /// respawns the ship at savePosition.
    /// </summary>
    public void ReviveWithAds()
    {
        GameManager.Instance.DefeatPopup.SetActive(false);
        GameManager.state = GameManager.State.Playing;
        isDie = false;
        if (MGMinigame_ConvoyDefense.instance != null)
        {
            MGMinigame_ConvoyDefense.instance.OnPlayerRevived();
        }
        RealiveOnTutorial();
    }
    /// <summary>
    /// Follows the same steps as an endless hit without calling LoseLife, also resets the ship-10
    /// laser width, and always ends with the ship hidden and marked dead.
    /// </summary>
    void DieInEndless()
    {
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            DieOnTutorial();
            return;
        }
        ActiveSafeZone();
        GameManager.Instance.SaveLife();
        UnityEngine.Object.Instantiate(explo, mTransform.position, Quaternion.identity);
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_EXPLOSE1);
        int levelAfterDeath = (playerCtrl.levelBull + 1) / 2 - 1;
        if (levelAfterDeath < 0)
        {
            levelAfterDeath = 0;
        }
        playerCtrl.DownBull(levelAfterDeath);
        if (playerCtrl.typeBull == 4)
        {
            SetLevelLaze(false);
        }
        if (playerCtrl.typeBull == 9)
        {
            SetLevelLaze10(false);
        }
        EndLife();
        if (SingletonGame<PowerController>.Instance != null)
        {
            SingletonGame<PowerController>.Instance.UpdateText();
        }
        isDie = true;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Grants 3 s of immunity. Each call schedules its own DeactiveSafeZone, so the earliest
    /// pending one clears safeLife even after a later call.
    /// </summary>
    public void ActiveSafeZone()
    {
        safeLife = true;
        if (safeZone != null)
        {
            safeZone.SetActive(true);
        }
        else
        {
            Debug.LogError("safeZone nullllllllllllllllll");
        }
        Invoke("DeactiveSafeZone", 3f);
    }
    /// <summary>
    /// Clears immunity in every case, but leaves the zone object showing while fade is true.
    /// </summary>
    public void DeactiveSafeZone()
    {
        if (safeZone != null)
        {
            safeZone.SetActive(fade);
        }
        else
        {
            Debug.LogError("safeZone nullllllllllllllllll");
        }
        safeLife = false;
    }

    public void SpawEffectTakeBonus()
    {
        var effect = Instantiate(exTakeBonus, mTransform.position, Quaternion.identity);
        // Parented so the effect follows the ship.
        effect.transform.parent = mTransform;
    }
    /// <summary>
    /// Only the laser for the current skin stays active. Width is 0.3 + 0.15 * level, capped at 1;
    /// skin 1 uses 0.5 + 0.15 * level with no cap. Super forces level 13, giving 1 on skin 0 and
    /// 2.45 on skin 1.
    /// </summary>
    public void SetLevelLaze(bool sp=false)
    {
        for(int i=0;i< laserSkills.Length;i++)
        {
            laserSkills[i].SetActive(false);
        }
        laserSkills[ItemManager.indexSkinSpaceship5].SetActive(true);
        

        int level = playerCtrl.levelBull;
        if (sp || playerCtrl.super)
        {
            level = 13;
        }
        float width = 0.3f + 0.15f * level;
        if (width > 1f)
        {
            width = 1f;
        }
        if (ItemManager.indexSkinSpaceship5 == 1)
        {
            width = 0.5f + 0.15f * level;
        }
        lazeMain[ItemManager.indexSkinSpaceship5].startWidth = width;
        lazeMain[ItemManager.indexSkinSpaceship5].endWidth = width;

        // Level 13 gives a scale of 2.3. The target is found by child position under the parent of
        // laserSkills[0], so reordering that hierarchy changes what is scaled.
        float swirling_scale = 1.0f + 0.1f*level;
        UbhTransformExtention.SetLocalScale(laserSkills[0].transform.parent.GetChild(3).GetChild(4), swirling_scale, swirling_scale, swirling_scale);//xoáy ngoài cùng
    }
    /// <summary>
    /// Only the x scale of the main fire changes. sp gives a width of 1.4. Otherwise the width is
    /// 0.5 + 0.075 * level, so super at level 13 gives 1.475 and level 0 gives 0.5.
    /// </summary>
    public void SetLevelLaze9(bool sp = false)
    {
        int level = playerCtrl.levelBull;
        if (sp || playerCtrl.super)
        {
            level = 13;
        }
        float width = 0;
        if (sp)
        {
            width = 1.4f;
        }
        else
        {
            width = 0.5f + 0.075f * level;
        }
        ship9MainFire.localScale = new Vector3(width, ship9MainFire.localScale.y, ship9MainFire.localScale.z);

        // The head flame always sits 0.7 above the main-fire width, so a width of 1.4 gives 2.1.
        float headFireScale = 0.7f + width;
        ship9HeadFire.localScale = new Vector3(headFireScale, headFireScale, headFireScale);
    }
    /// <summary>
    /// Uses the same laserSkills array and skin index as ship 5. Width is 0.6 + 0.1 * level with no
    /// cap, so level 13 gives 1.9. Only the two main lines are resized.
    /// </summary>
    public void SetLevelLaze10(bool sp = false)
    {
        for (int i = 0; i < laserSkills.Length; i++)
        {
            laserSkills[i].SetActive(false);
        }
        laserSkills[ItemManager.indexSkinSpaceship5].SetActive(true);


        int level = playerCtrl.levelBull;
        if (sp || playerCtrl.super)
        {
            level = 13;
        }
        float width = 0.6f + 0.1f * level;
        
        lazeMainLeft10.startWidth = width;
        lazeMainLeft10.endWidth = width;

        lazeMainRight10.startWidth = width;
        lazeMainRight10.endWidth = width;
    }
    /// <summary>
    /// type must be a valid playerType index. Type 8 resets the fire-shield start and sizes the
    /// flame; every other type drops the shield-bomb immunity and cancels shield preparation.
    /// </summary>
    public void ChangePlayer(int type)
    {
        for (int i = 0; i < playerType.Length; i++)
        {
            playerType[i].SetActive(false);
        }
        playerType[type].SetActive(true);
        if (type == 4)
        {
            SetLevelLaze(false);
        }
        if (type == 9)
        {
            SetLevelLaze10(false);
        }
        if (type == 8)
        {
            playerCtrl.isFireSheildStart = false;
            SetLevelLaze9(false);
        }
        else
        {
            ActiveShieldBomb(false);
            playerCtrl.CancelPrepareSheild();
        }
        
    }

    /// <summary>
    /// The first mini ship is type 1. It gets posOrder 1 and a timeLife of 100000.
    /// </summary>
    public void ChangeMiniShip(int type)
    {
        if (type == 0)
        {
            return;
        }
        for (int i = 0; i < miniShip.Length; i++)
        {
            miniShip[i].SetActive(false);
        }
        miniShip[type - 1].SetActive(true);
        miniShip[type - 1].GetComponent<MiniShipController>().posOrder = 1;
        miniShip[type - 1].GetComponent<MiniShipController>().timeLife = 100000;
    }

    /// <summary>
    /// Restarts the super timer and enables the first child of each ship child that has more than
    /// three children. It then widens the type-4 or type-9 laser to super size.
    /// </summary>
    public void SuperPower()
    {
        playerCtrl.super = true;
        playerCtrl.timesuper = 0f;
        for (int i = 0; i < mTransform.childCount; i++)
        {
            if (mTransform.GetChild(i).childCount > 3)
            {
                mTransform.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
        }
        if (playerCtrl.typeBull == 4)
        {
            SetLevelLaze(true);
        }
        if (playerCtrl.typeBull == 9)
        {
            SetLevelLaze10(true);
        }

    }
}
