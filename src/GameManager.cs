/*
 * Runs one play session. Start picks a level prefab from the static mode fields and this scene's
 * flags. Update advances a static State machine that turns WaitWin into a win and GameOver into
 * the defeat popup. The other methods save or resume an endless run through PlayerPrefs and decide
 * crystal drops. Other scripts reach the manager through the static Instance set in Awake and
 * through static fields such as state and levelScene, which keep their values across scene loads.
 * SaveEndless writes the endless progress, and Start and StartEndless read it back when SaveGame
 * is 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Outcome that ResumePause uses: GameOver reopens the defeat popup, GameWin reopens the
    /// victory popup, and Playing reopens neither.
    /// </summary>
    public enum GameState
    {
        GameOver,
        GameWin,
        Playing
    }

    /// <summary>
    /// Set to Playing in Start, to GameWin by ShowWin and to GameOver by GameOver.
    /// </summary>
    private GameState gameState = GameState.Playing;

    /// <summary>
    /// Static session phase read by Update: StartGame becomes Playing on the next frame, WaitWin
    /// counts up to a win, and GameOver calls GameOver on every frame it stays set. WinMulti,
    /// LoseMulti and DontLoadMulti gate ShowWinMulti, ShowLoseMulti and StartMulti.
    /// </summary>
    public enum State
    {
        GameOver,
        Playing,
        StartGame,
        Pause,
        WaitWin,
        Win,
        WinMulti,
        LoseMulti,
        DontLoadMulti,
        Die,
        Lose4PvP,
        Win4Pvp,
        Ready,
        Lose
    }

    /// <summary>
    /// When true, pressing Space in Update starts DestroyAllEnemy.
    /// </summary>
    public static bool canDeleteAll = false;

    /// <summary>
    /// Static, so it keeps its value across scene loads until Start sets it to StartGame.
    /// </summary>
    public static State state = State.Playing;
    public static GameManager Instance;
    /// <summary>
    /// Chooses the level prefab and forms part of the crystal drop keys; a value of 0 makes
    /// DropCrystal return without a drop.
    /// </summary>
    public static int levelScene = 1;

    public static int backupLevelScene = 1;


    public static int musicSettings = 1;
    public static int difficultLevelBoss = 1;
    public static int difficultLevelCampaign = 0;
    public static bool relifeInlevel = false;


    private int[] eventCoinPerWave = new int[] { 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 5 };


    public PlayerStatModifier mod_ShieldBreakChance = new PlayerStatModifier();
    internal PlayerStatModifier mod_DamageMultWave = new PlayerStatModifier();

    /// <summary>
    /// Sends Start down the endless path and, unless another mode flag is set, makes GetGameMode
    /// report Endless.
    /// </summary>
    public bool endless = false;
    public GameObject uiObj;
    public GroupLife groupLife;
    /// <summary>
    /// Seconds spent in State.WaitWin; reset to 0 once the win fires.
    /// </summary>
    float sec = 0;

    /// <summary>
    /// Latch checked by Win, OutOfTime, WinMulti and LoseMulti. Win and OutOfTime set it at once,
    /// the multiplayer pair only when its delayed Show call runs, and Relife clears it.
    /// </summary>
    bool checkDelay = false;

    public static List<Enemy> enemyList = new List<Enemy>();

    /// <summary>
    /// Lives left in an endless run: 3 on a new run or in a tournament, the stored SaveLife value
    /// on a resumed run, and 1 after Relife.
    /// </summary>
    public int endlessLife = 3;
    public bool isCampaign = false;
    public bool bossCampaign = false;
    public bool multiPlayer = false;

    public bool fourPvP = false;
    public bool bossWorld = false;

    public GameObject titleMulti;

    /// <summary>
    /// Seconds added up in Update while checkGameOver is true; Start resets it to 0.
    /// </summary>
    public static float timeGameOver = 0;
    bool checkGameOver = false;
    public GameObject obPause;
    /// <summary>
    /// Roll from 0 to 99, because Random.Range with int bounds excludes the upper bound;
    /// CheckDropCrystal compares it with the mode thresholds.
    /// </summary>
    int percentDrop;
    // The crystal caps as the game ships them; a VIP start raises each one from here.
    static readonly int[] baseValueCr = (int[])SyncDataUtil.maxValueCr.Clone();

    /// <summary>
    /// Stored as CountSaveMe by SaveLife and restored on a resumed endless run; 0 otherwise.
    /// </summary>
    public static int countSave = 0;
    public int score = 0; // diem chien dau hine tai
    public int deltaScore = 0; // diem cong them
    public bool isEvent;
    public bool isBossWorld;
    public bool isTournament;
    /// <summary>
    /// Reset to 0 when an event level loads.
    /// </summary>
    static public int goldMake = 0;
    public static int goldAddMulti = 0;
    public Transform hand;
    public GameObject player;

    public TimeController timeController;

    #region Special Mode
    [Header("Special Mode")]
    public GameObject fxSpecialMode;
    public bool isWinSpecialMode = false;
    #endregion

    #region MiniShip
    [Header("MiniShip")]
    public int miniLeft = 0;
    public int miniRight = 0;
    public int replaceTurn = 8;
    /// <summary>
    /// During WaitWin, Update moves a countMove of 2 to 3 once 2.8 seconds have passed.
    /// </summary>
    public int countMove = 0;
    #endregion


    private bool endEvent = false;
    private bool showEndTournament;

    #region Victory
    [Header("Victory")]
    public GameObject VictoryPopup;

    #endregion

    #region Defeat
    [Header("Defeat")]
    public GameObject DefeatPopup;
    #endregion

    #region Quit Game
    [Header("Quit Game")]
    public GameObject QuitGamePopup;
    #endregion

    #region Pause Game
    [Header("Pause Game")]
    public GameObject PauseGamePopup;
    #endregion

    /// <summary>
    /// Sets the static Instance during Awake, which Unity runs before any Start in the loaded
    /// scene, so other scripts can use it from their own Start.
    /// </summary>
    public virtual void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    public virtual void Start()
    {
        // The ship chance and the impact effect counters are set up before any level prefab is
        // instantiated, so spawned content sees them.
        gameState = GameState.Playing;
        RandomBonusManager.CalculateShipChance();
        MGEffectManager.Init();



        PlayMusic();

        InitScore();


        // Recounts the owned mini ships before the level loads.
        CheckAvaiableMini();

        // Start expects a Player in the scene; Relife later reactivates this object.
        player = FindObjectOfType<Player>().gameObject;

        countSave = 0;

        // At vip above 2, every non-zero crystal cap is one above its shipped value, however many
        // sessions start while the app stays loaded.
        if (ItemManager.vip > 2)
        {
            for (int i = 0; i < SyncDataUtil.maxValueCr.Length; i++)
            {
                if (SyncDataUtil.maxValueCr[i] != 0)
                {
                    SyncDataUtil.maxValueCr[i] = baseValueCr[i] + 1;
                }
            }
        }
        checkGameOver = false;
        timeGameOver = 0;
        ItemManager.checkDrop = false;
        ItemManager.statusFirstGame = false;
        ItemManager.isPassCampaign = false;
        // First drop roll of the session; DropCrystal rolls again after each use.
        percentDrop = UnityEngine.Random.Range(0, 100);
        // Update turns StartGame into Playing on the next frame.
        state = State.StartGame;
        // Play with the HUD runs the equipped expert items from its slots.
        if (FindObjectOfType<MGCanvasHUD>() != null)
        {
            for (int i = 0; i < MGExpertItemManager.MAX_EQUIP_SLOTS; i++)
            {
                SetExpertItem(i);
            }
        }

        // Modes are checked in order: special mode, boss campaign, the non-endless branch (event,
        // tutorial, normal level), then endless. Boss world outside endless loads no prefab here,
        // and only the endless branch hands the start to StartEndless one second later.
        if (ItemManager.isSpecialMode)
        {
            fxSpecialMode.SetActive(true);
            // The prefab name is LevelSpecial followed by levelSpecial, e.g. LevelSpecial3 for 3.
            Instantiate(Resources.Load("LevelSpecial" + ItemManager.levelSpecial), Vector3.zero, Quaternion.identity);
            return;
        }
        else if (bossCampaign)
        {
            relifeInlevel = false;
            // The path joins level and difficulty, e.g. levelScene 4 at difficulty 2 loads
            // DataBossCampaign/LevelBoss4-2.
            Instantiate(Resources.Load("DataBossCampaign/LevelBoss" + GameManager.levelScene + "-" + GameManager.difficultLevelBoss), Vector3.zero, Quaternion.identity);
        }
        else if (endless == false)
        {
            if (isEvent)
            {
                relifeInlevel = false;
                goldMake = 0;
                Instantiate(Resources.Load("DataEvent/Level" + GameManager.levelScene), Vector3.zero, Quaternion.identity);
                return;
            }
            if (!isBossWorld)
            {
                relifeInlevel = false;
                if (TSingleton<GameContext>.Instance.isTutorial)
                {
                    Instantiate(Resources.Load("LevelTutorial"), Vector3.zero, Quaternion.identity);
                    return;
                }
                Instantiate(Resources.Load("Level" + GameManager.levelScene), Vector3.zero, Quaternion.identity);
            }

        }
        else
        {

            if (isTournament)
            {
                endlessLife = 3;
            }
            else
            {
                // SaveGame 0 means no run is stored, so lives start at 3; a value of 1 means
                // SaveEndless stored a run to resume.
                if (PlayerPrefs.GetInt("SaveGame") == 0)// mode endless vo LOBBY
                {

                    endlessLife = 3;
                    countSave = 0;

                }
                else
                {
                    // Both keys fall back to 0 if they were never written.
                    endlessLife = PlayerPrefs.GetInt("SaveLife", 0);
                    countSave = PlayerPrefs.GetInt("CountSaveMe", 0);
                    Debug.Log(countSave);
                }
            }

            groupLife.UpdateLife(endlessLife);



            // Delayed by one second; StartEndless then starts the waves or resumes the saved wave.
            Invoke("StartEndless", 1f);
        }
    }

    /// <summary>
    /// Starts the session score from the player's stored score, with no gain yet.
    /// </summary>
    void InitScore()
    {
        score = Global.player.score;
        deltaScore = 0;
    }

    void PlayMusic()
    {
        // Random.Range with int bounds excludes 5, so the track is Play 1 to Play 4.
        int idMusic = UnityEngine.Random.Range(1, 5);
        SoundManager.instance.PlayMusic("Play " + idMusic, true);

    }

    /// <summary>
    /// Counts the mini ship slots 1 to 5 whose GetMiniShip value is 1.
    /// </summary>
    void CheckAvaiableMini()
    {
        ItemManager.countAvaiableMini = 0;
        for (int i = 1; i <= 5; i++)
        {
            if (Singleton<ItemManager>.Instance.GetMiniShip(i) == 1)
            {
                ItemManager.countAvaiableMini++;
            }
        }
    }

    /// <summary>
    /// Acts only while the multiplayer title is showing and the state is not DontLoadMulti; hiding
    /// the title turns later calls into no-ops.
    /// </summary>
    public void StartMulti()
    {
        if (titleMulti.activeSelf && state != State.DontLoadMulti)
        {
            titleMulti.SetActive(false);
            SingletonGame<LevelManager>.Instance.StartEndless();
        }
    }

    /// <summary>
    /// Tournaments and fresh runs start the endless waves. Otherwise it restores the run stored by
    /// SaveEndless (lives, score, time bonus, ship and power, active items) and resumes at the
    /// saved wave.
    /// </summary>
    void StartEndless()
    {
        difficultLevelCampaign = 0;

        if (isTournament)
        {
            relifeInlevel = false;
            SingletonGame<LevelManager>.Instance.StartEndless();
        }
        else if (PlayerPrefs.GetInt("SaveGame") == 0)// mode endless vo LOBBY
        {
            // A stored ship type of 9 sets the STATE_GUN10_ENDLESS key to 1 before a fresh run.
            if (PlayerPrefs.GetInt("SaveTypeShip", 0) == 9)
            {
                PlayerPrefs.SetInt(GAMESTATE.STATE_GUN10_ENDLESS, 1);
            }
            SingletonGame<LevelManager>.Instance.StartEndless();
        }
        else
        {
            endlessLife = PlayerPrefs.GetInt("SaveLife", 0);// lay life tu Save

            groupLife.UpdateLife(endlessLife);// set str life tu life

            Singleton<Score>.Instance.AddPoint(PlayerPrefs.GetInt("SaveScore", 0));



            Singleton<TimeController>.Instance.timebonus = PlayerPrefs.GetInt("SaveTime", 0);


            Player.Instance.SetShip(PlayerPrefs.GetInt("SaveTypeShip", 0), PlayerPrefs.GetInt("SavePower", 0));


            // Clearing SaveGame means a stored run resumes once; the next entry starts fresh
            // unless SaveEndless writes the run again.
            PlayerPrefs.SetInt("SaveGame", 0);
            if (SingletonGame<PowerController>.Instance != null)
            {
                SingletonGame<PowerController>.Instance.UpdateText();
            }

            // Items are only switched on from the save; a stored 0 leaves the current ItemManager
            // value unchanged.
            if (PlayerPrefs.GetInt("ActiveItemBoom") == 1)
            {
                ItemManager.activeBoom = true;
            }
            if (PlayerPrefs.GetInt("ActiveItemInvi") == 1)
            {
                ItemManager.activeInvi = true;
            }
            if (PlayerPrefs.GetInt("ActiveLife") == 1)
            {
                ItemManager.life = true;
            }


            SingletonGame<LevelManager>.Instance.StartFromSaveWave();
        }

    }

    /// <summary>
    /// Returns 1 when no Player exists, otherwise the player's current power.
    /// </summary>
    public int GetLevelBullPlayer()
    {
        if (FindObjectOfType<Player>() == null)
        {
            return 1;
        }

        return Player.Instance.GetPower();
    }

    /// <summary>
    /// Brings the player back after a defeat. The state returns to Playing, an endless run keeps
    /// exactly one life, the bullet timer resumes, and the checkDelay and checkGameOver latches
    /// reopen.
    /// </summary>
    public void Relife()
    {
        state = State.Playing;
        player.SetActive(true);

        Player.Instance.Relife();



        if (endless)
        {
            endlessLife = 1;
            groupLife.UpdateLife(this.endlessLife);
        }
        relifeInlevel = true;
        UbhTimer.Instance.Resume();


        checkDelay = false;
        checkGameOver = false;




    }


    public void EndRelife()
    {

    }



    /// <summary>
    /// Writes the run only when a Player exists and GetGameMode reports pure Endless; StartEndless
    /// reads most of these keys back when SaveGame is 1.
    /// </summary>
    public void SaveEndless()
    {
        if (FindObjectOfType<Player>() == null)
        {
            return;
        }
        if (GetGameMode() == GamePlayMode.Endless)
        {
            PlayerPrefs.SetInt("SaveScore", Singleton<Score>.Instance.score);
            PlayerPrefs.SetInt("SaveTime", Singleton<TimeController>.Instance.timebonus);
            PlayerPrefs.SetInt("SaveWave", SingletonGame<LevelManager>.Instance.GetWave());
            PlayerPrefs.SetInt("SaveNumOfWave", SingletonGame<LevelManager>.Instance.GetNumOfWave());

            PlayerPrefs.SetInt("SavePower", Player.Instance.GetPower());

            SaveLife();


            PlayerPrefs.SetInt("SaveTypeShip", Player.Instance.GetTypeShip());

            PlayerPrefs.SetInt("SaveGame", 1);

            PlayerPrefs.SetInt("ActiveItemBoom", ItemManager.activeBoom ? 1 : 0);
            PlayerPrefs.SetInt("ActiveItemInvi", ItemManager.activeInvi ? 1 : 0);
            PlayerPrefs.SetInt("ActiveLife", ItemManager.life ? 1 : 0);

        }

    }

    public void LoseLife()
    {
        endlessLife--;
    }

    /// <summary>
    /// Flags are checked in priority order, so PVP wins over everything else and a scene with both
    /// bossCampaign and isEvent reports BossCampaign. An endless scene with isBossWorld reports
    /// BossWorld, and Campaign is the fallback when no flag is set.
    /// </summary>
    public GamePlayMode GetGameMode()
    {
        if (fourPvP || multiPlayer)
        {
            return GamePlayMode.PVP;
        }

        if (bossCampaign)
        {
            return GamePlayMode.BossCampaign;
        }
        if (isEvent)
        {
            return GamePlayMode.Event;
        }
        if (isTournament)
        {
            return GamePlayMode.Tournament;
        }
        if (isBossWorld)
        {
            return GamePlayMode.BossWorld;
        }
        if (endless && !fourPvP && !multiPlayer && !bossCampaign && !isEvent && !isTournament)
        {
            return GamePlayMode.Endless;
        }
        return GamePlayMode.Campaign;

    }

    /// <summary>
    /// Refreshes the life display when one is assigned, then stores the lives and countSave for a
    /// resumed run.
    /// </summary>
    public void SaveLife()
    {
        if (groupLife != null)
        {
            groupLife.UpdateLife(this.endlessLife);
        }

        PlayerPrefs.SetInt("SaveLife", endlessLife);
        PlayerPrefs.SetInt("CountSaveMe", countSave);
    }



    public void HideHand()
    {
        if (hand != null)
        {
            hand.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// After a pause, reopens the result popup the session already reached; during play it opens
    /// nothing.
    /// </summary>
    public void ResumePause()
    {
        if (gameState == GameState.GameOver)
        {
            DefeatPopup.SetActive(true);
        }
        else if (gameState == GameState.GameWin)
        {
            VictoryPopup.SetActive(true);
        }
    }


    // Update is called once per frame
    public virtual void Update()
    {
        // Escape hides both result popups before pausing; ResumePause later reopens the right one.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            VictoryPopup.SetActive(false);
            DefeatPopup.SetActive(false);
            PauseGamePopup.GetComponent<UIPause>().PauseActive();
        }
        if (canDeleteAll && Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine(DestroyAllEnemy());
        }

        if (checkGameOver)
        {
            timeGameOver += Time.deltaTime;
        }
        // StateMachine
        if (state == State.StartGame)
        {
            state = State.Playing;
        }
        else if (state == State.WaitWin)
        {
            // WaitWin timeline: at 2.8 seconds a countMove of 2 becomes 3, and at 4.2 seconds the
            // win fires and sec resets, about 252 frames at 60 fps.
            sec += Time.deltaTime;

            if (sec >= 2.8f && countMove == 2)
            {
                countMove = 3;
            }

            if (sec >= 4.2f)
            {
                state = State.Win;
                Win();
                sec = 0;
            }
        }
        else if (state == State.GameOver)
        {
            // Runs on every frame while the state stays GameOver, so the defeat popup is shown
            // again each time.
            GameOver();
        }
        if (isBossWorld)
        {
            // A boss world ends once the time bonus reaches 600; OutOfTime runs each frame after
            // that, but the checkDelay latch starts its tween only once.
            if (timeController.timebonus >= 600)
            {
                OutOfTime();
            }
        }

    }

    /// <summary>
    /// Restores normal time, then flies the player up to local y 1500 over 2 seconds with an
    /// ease-in, and ShowOutOfTime ends the session when the tween completes.
    /// </summary>
    void OutOfTime()
    {
        if (checkDelay == false)
        {
            Time.timeScale = 1;
            checkDelay = true;
            Player.Instance.transform.DOLocalMoveY(1500, 2).SetEase(Ease.InQuad).OnComplete(ShowOutOfTime);
        }
    }

    void ShowOutOfTime()
    {
        // The boss outlived the time limit: the session ends as a defeat.
        state = State.GameOver;
    }

    /// <summary>
    /// Restores the time scale and shows the victory popup, once per checkDelay latch.
    /// </summary>
    void Win()
    {
        if (checkDelay == false)
        {
            Time.timeScale = 1;
            ShowWin();
            checkDelay = true;
        }
    }

    void ShowWin()
    {

        // On a GDBuild build, wins after level 1 request an interstitial ad before the popup
        // opens.
        if (GameDistribution.GDBuild)
        {
            Debug.Log("You won, tryng showing ads at level " + Global.player.level);

            if (Global.player.level != 1)
            {
                WebHelpers.Instance.ViewInterstitial();
            }

        }

        gameState = GameState.GameWin;
        VictoryPopup.SetActive(true);



    }


    IEnumerator ShowGold(int goldUp)
    {

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// After 1.5 seconds, restores spaceship skins 1 to 8 from their SkinActive keys (0 if never
    /// stored) and loads the Upgrade scene.
    /// </summary>
    IEnumerator EndTrial()
    {
        yield return new WaitForSeconds(1.5f);
        ItemManager.indexSkinSpaceship1 = PlayerPrefs.GetInt("SkinActive" + 1, 0);
        ItemManager.indexSkinSpaceship2 = PlayerPrefs.GetInt("SkinActive" + 2, 0);
        ItemManager.indexSkinSpaceship3 = PlayerPrefs.GetInt("SkinActive" + 3, 0);
        ItemManager.indexSkinSpaceship4 = PlayerPrefs.GetInt("SkinActive" + 4, 0);
        ItemManager.indexSkinSpaceship5 = PlayerPrefs.GetInt("SkinActive" + 5, 0);
        ItemManager.indexSkinSpaceship6 = PlayerPrefs.GetInt("SkinActive" + 6, 0);
        ItemManager.indexSkinSpaceship7 = PlayerPrefs.GetInt("SkinActive" + 7, 0);
        ItemManager.indexSkinSpaceship8 = PlayerPrefs.GetInt("SkinActive" + 8, 0);
        Singleton<WaitScene>.Instance.LoadScene("Upgrade");
    }

    IEnumerator GoldUp(int gold)
    {
        yield return new WaitForSeconds(0.1f);

    }

    /// <summary>
    /// Sums 1 + 2 + ... + n by recursion and returns 0 for n of 0 or below; e.g. n = 4 gives 10.
    /// </summary>
    int GetSumDown(int n)
    {
        if (n <= 0)
        {
            return 0;
        }
        else
        {
            return GetSumDown(n - 1) + n;
        }
    }

    public void ShowEndLess()
    {
        // A lost run is over: the next endless entry starts a new run instead of resuming it.
        PlayerPrefs.SetInt("SaveGame", 0);
        state = State.GameOver;
    }

    public void ShowLose()
    {

    }

    void GameOver()
    {
        gameState = GameState.GameOver;
        DefeatPopup.SetActive(true);
    }

    /// <summary>
    /// Does nothing in the tutorial or on levelScene 0. When CheckDropCrystal passes, it shows the
    /// drop view and adds one to the same mode-specific CrystalDrop counter that CheckDropCrystal
    /// compares with its cap. The roll is then redrawn whether or not a crystal dropped.
    /// </summary>
    public void DropCrystal()
    {
        if (TSingleton<GameContext>.Instance.isTutorial)
        {
            return;
        }
        if (levelScene == 0)
        {
            return;
        }
        if (CheckDropCrystal())
        {
            Singleton<DropCrystalView>.Instance.Show();
            if (bossCampaign)
            {
                // The key joins difficulty and level, e.g. difficulty 2 on level 5 gives
                // CrystalDrop25.
                PlayerPrefs.SetInt("CrystalDrop" + difficultLevelBoss + GameManager.levelScene, PlayerPrefs.GetInt("CrystalDrop" + difficultLevelBoss + GameManager.levelScene, 0) + 1);

            }
            else if (multiPlayer)
            {
                PlayerPrefs.SetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + (SingletonGame<LevelManager>.Instance.GetWave() / 5 * 4), PlayerPrefs.GetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + (SingletonGame<LevelManager>.Instance.GetWave() / 5 * 4), 0) + 1);

            }
            else if (endless)
            {
                // Endless counts drops per ten-wave band: wave 23 gives 23 / 10 * 4 = 8, so the
                // key is CrystalDrop18.
                PlayerPrefs.SetInt("CrystalDrop1" + (SingletonGame<LevelManager>.Instance.GetWave() / 10 * 4), PlayerPrefs.GetInt("CrystalDrop1" + (SingletonGame<LevelManager>.Instance.GetWave() / 10 * 4), 0) + 1);

            }
            else if (fourPvP)
            {
                PlayerPrefs.SetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + (Singleton<NameBossView>.Instance.levelBossNow * 4), PlayerPrefs.GetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + (Singleton<NameBossView>.Instance.levelBossNow * 4), 0) + 1);

            }
            else
            {
                // Campaign difficulty is stored from 0, so the key uses difficulty + 1; e.g.
                // difficulty 0 on level 3 gives CrystalDrop13.
                PlayerPrefs.SetInt("CrystalDrop" + (GameManager.difficultLevelCampaign + 1) + GameManager.levelScene, PlayerPrefs.GetInt("CrystalDrop" + (GameManager.difficultLevelCampaign + 1) + GameManager.levelScene, 0) + 1);


            }
        }
        percentDrop = UnityEngine.Random.Range(0, 100);
    }

    /// <summary>
    /// A drop needs the roll under a mode threshold and, outside the campaign, a stored drop count
    /// under the cap in SyncDataUtil.maxValueCr. A subscription multiplies only the boss campaign thresholds by 1.5,
    /// for example 20 becomes 30, so rolls 0 to 29 pass.
    /// </summary>
    public bool CheckDropCrystal()
    {
        float vip = 1;

        if (PlayerPrefs.GetInt("Crystal_Subcription") == 1)
        {
            vip = 1.5f;
        }
        if (bossCampaign)
        {
            // Difficulties 1, 2 and 3 reject rolls at or above 20, 30 and 40 times vip; any other
            // difficulty skips the roll check.
            if (difficultLevelBoss == 1 && (percentDrop >= 20 * vip))
            {
                return false;
            }
            else if (difficultLevelBoss == 2 && (percentDrop >= 30 * vip))
            {
                return false;
            }
            else if (difficultLevelBoss == 3 && (percentDrop >= 40 * vip))
            {
                return false;
            }

            // The cap index is levelScene / 4 - 1, at least 0, so levels 1 to 7 use index 0.
            if (PlayerPrefs.GetInt("CrystalDrop" + difficultLevelBoss + GameManager.levelScene, 0) >= SyncDataUtil.maxValueCr[Mathf.Max(GameManager.levelScene / 4 - 1, 0)])
            {
                return false;
            }
            return true;
        }
        else if (multiPlayer)
        {
            if (Singleton<NameBossView>.Instance.typeBossNow == 1 && (percentDrop >= 20))
            {
                return false;
            }
            else if (Singleton<NameBossView>.Instance.typeBossNow == 2 && (percentDrop >= 30))
            {
                return false;
            }
            else if (Singleton<NameBossView>.Instance.typeBossNow == 3 && (percentDrop >= 40))
            {
                return false;
            }
            // The cap index is wave / 5 - 1; e.g. wave 12 uses index 1 and the key ends in the
            // boss type followed by 8.
            if (PlayerPrefs.GetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + (SingletonGame<LevelManager>.Instance.GetWave() / 5 * 4), 0) >= SyncDataUtil.maxValueCr[SingletonGame<LevelManager>.Instance.GetWave() / 5 - 1])
            {

                return false;
            }
            return true;
        }
        else if (endless)
        {

            // Only difficulty 1 applies a roll check here; at 0, the value StartEndless sets, the
            // drop depends on the cap alone.
            if (GameManager.difficultLevelCampaign == 1 && (percentDrop >= 30))
            {
                return false;
            }

            // Wave 9 or below gives index -1, and a wave past the cap table gives an index beyond
            // it; both refuse the drop. Wave 25 uses index 1.
            int index = SingletonGame<LevelManager>.Instance.GetWave() / 10 - 1;
            if (SyncDataUtil.maxValueCr.Length > index && index >= 0)
            {
                if (PlayerPrefs.GetInt("CrystalDrop1" + (SingletonGame<LevelManager>.Instance.GetWave() / 10 * 4), 0) >= SyncDataUtil.maxValueCr[index])
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }
        else if (fourPvP)
        {
            if (Singleton<NameBossView>.Instance.typeBossNow == 1 && (percentDrop >= 20))
            {
                return false;
            }
            else if (Singleton<NameBossView>.Instance.typeBossNow == 2 && (percentDrop >= 30))
            {
                return false;
            }
            else if (Singleton<NameBossView>.Instance.typeBossNow == 3 && (percentDrop >= 40))
            {
                return false;
            }
            // The cap index is levelBossNow - 1.
            if (PlayerPrefs.GetInt("CrystalDrop" + Singleton<NameBossView>.Instance.typeBossNow + (Singleton<NameBossView>.Instance.levelBossNow * 4), 0) >= SyncDataUtil.maxValueCr[Singleton<NameBossView>.Instance.levelBossNow - 1])
            {
                return false;
            }
            return true;
        }
        else
        {
            // Campaign rejects only on the roll.
            if (GameManager.difficultLevelCampaign == 0 && (percentDrop >= 20))
            {
                return false;
            }
            else if (GameManager.difficultLevelCampaign == 1 && (percentDrop >= 30))
            {
                return false;
            }
            else if (GameManager.difficultLevelCampaign == 2 && (percentDrop >= 30))
            {
                return false;
            }
            return true;
        }

        return false;
    }


    /// <summary>
    /// Only the first multiplayer result sticks: once WinMulti, LoseMulti or DontLoadMulti is set,
    /// later calls of this method or ShowLoseMulti do nothing.
    /// </summary>
    public void ShowWinMulti()
    {
        if (state == State.WinMulti || state == State.LoseMulti || state == State.DontLoadMulti)
        {
            return;
        }
        state = State.WinMulti;
    }

    public void ShowLoseMulti()
    {

        if (state == State.WinMulti || state == State.LoseMulti || state == State.DontLoadMulti)
        {
            return;
        }
        state = State.LoseMulti;
    }

    /// <summary>
    /// Adds the value to deltaScore, the gain on top of score.
    /// </summary>
    public void addScore(int maxHp)
    {
        deltaScore += maxHp;
    }

    /// <summary>
    /// Schedules ShowVictoryMulti after 2 seconds unless checkDelay is set. checkDelay is set only
    /// when that call runs, so each call made within the delay schedules its own.
    /// </summary>
    public void WinMulti()
    {
        if (!checkDelay)
        {
            Invoke("ShowVictoryMulti", 2f);
        }
    }

    public void ShowVictoryMulti()
    {
        checkDelay = true;
    }
    /// <summary>
    /// Pauses the bullet timer at once and schedules ShowFailMulti after 2 seconds.
    /// </summary>
    public void LoseMulti()
    {
        if (!checkDelay)
        {
            UbhTimer.Instance.Pause();
            Invoke("ShowFailMulti", 2f);
        }

    }

    public void ShowFailMulti()
    {
        checkDelay = true;
    }

    public void ShowLosePvP4Player()
    {

    }

    public void ShowWinPvP4Player()
    {

    }

    /// <summary>
    /// Half the visible width in world units for an orthographic main camera, orthographicSize
    /// times the aspect ratio; e.g. size 5 at 1920x1080 gives about 8.89.
    /// </summary>
    internal static float screenHalfWidth { get { return Camera.main.orthographicSize * Screen.width / Screen.height; } }
    internal static float screenHalfHeight { get { return Camera.main.orthographicSize; } }
    /// <summary>
    /// Searches the whole scene on every read.
    /// </summary>
    internal static IEnumerable<object> aliveEnemies { get { return FindObjectsOfType<Enemy>(); } }
    /// <summary>
    /// Seconds per expert item, added up by RecordExpertItemUsage.
    /// </summary>
    internal Dictionary<ExpertItemId, float> expertItemUsage = new Dictionary<ExpertItemId, float>();

    public void RecordExpertItemUsage(ExpertItemId id, float duration)
    {
        // Adds up, per item, the seconds it stayed in its HUD slot this session.
        float total;
        // TryGetValue leaves total at 0 for an item not seen yet, so the first call stores the
        // duration alone.
        expertItemUsage.TryGetValue(id, out total);
        expertItemUsage[id] = total + duration;
    }

    public void SetExpertItem(int index)
    {
        // The HUD slot of that index stops the item it ran, then shows and runs the equipped one.
        ExpertItemHUDSlot slot = FindObjectOfType<MGCanvasHUD>().expertItems[index];
        slot.DeactivateSlot();
        slot.SetItem(MGExpertItemManager.instance.equippedExpertItems[index]);
    }

    internal object droppingBonuses;

    /// <summary>
    /// Kills stones, then enemies, then BossMove_OLD objects, one every 0.05 seconds, by dealing
    /// each its full hp or maxHp. Each loop repeats until FindObjectOfType finds none of its type.
    /// </summary>
    IEnumerator DestroyAllEnemy()
    {
        while (FindObjectOfType<Stone>() != null)
        {
            var stone = FindObjectOfType<Stone>();
            if (stone.gameObject.activeInHierarchy)
            {


                stone.TakeDame((int)stone.hp);
            }
            yield return new WaitForSeconds(0.05f);
        }
        while (FindObjectOfType<Enemy>() != null)
        {
            var enemy = FindObjectOfType<Enemy>();
            if (enemy.gameObject.activeInHierarchy)
            {


                enemy.TakeDame((int)enemy.maxHp);
            }
            yield return new WaitForSeconds(0.05f);
        }
        while (FindObjectOfType<BossMove_OLD>() != null)
        {
            var boss = FindObjectOfType<BossMove_OLD>();
            if (boss.gameObject.activeInHierarchy)
            {
                Enemy enemy = boss.GetComponent<Enemy>();
                if (enemy != null)
                {
                    enemy.TakeDame((int)enemy.maxHp);
                }
            }
            yield return new WaitForSeconds(0.05f);
        }
    }
}
