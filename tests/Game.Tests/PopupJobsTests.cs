/*
 * xUnit tests that drive the game's popups, level timer, boot loader, level select, map lines and
 * boss gallery through EngineHost, which steps frames, fakes input, registers scenes and collects
 * exceptions. StartLevel and the static builders (SceneSound, HitShip, Win, LevelButton,
 * StarsPrefab, StarsShown, Boss) set up objects and states that the tests then check. The tests
 * share static fields on GameManager, ItemManager, GAMESTATE and Global, plus PlayerPrefs and the
 * data saved through Data.Instance. Tests set the statics they need at their start, some restore
 * them at their end, and each one finishes by asserting that EngineHost recorded no exceptions.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PopupJobsTests
{
    // A fresh run of the "Level" scene (the example's), with a "Home" scene to return to, played for half a second.
    static GameManager StartLevel(int level)
    {
        // Reset comes first, and the static pause, sound and level fields are then set by hand, so
        // the loaded scene starts from these values instead of whatever an earlier test left
        // behind.
        EngineHost.Reset();
        SoundManager.existed = false;
        Global.player = Data.Instance.LoadData();
        GameManager.backupLevelScene = level;
        ItemManager.isPause = false;
        LevelScene.Register();
        EngineHost.RegisterScene("Home", () => new GameObject("HomeUI"));
        LevelScene.Load(level);
        // At 60 steps per second, 30 steps is the half second named above. That is long enough for
        // the level to be in Playing state with countMove at 2 or more, as the first test checks.
        EngineHost.Step(30);
        return GameManager.Instance;
    }

    [Fact]
    public void PauseFreezesPlayAndKeepsSoundAndMusicChoices()
    {
        GameManager gm = StartLevel(1);
        // The HUD is created here and pointed at the GameManager's own pause popup, so ClickPause
        // acts on the same UIPause the test inspects.
        UIPause pause = gm.PauseGamePopup.GetComponent<UIPause>();
        UIGamePlay hud = new GameObject("HUD").AddComponent<UIGamePlay>();
        hud.pausePanel = pause;
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        Assert.True(gm.countMove >= 2);

        hud.ClickPause();
        EngineHost.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ItemManager.isPause);
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(pause.gameObject.activeSelf);
        int time = gm.timeController.timebonus;
        // Two seconds of stepping while paused must leave timebonus unchanged, which shows that
        // the timer is frozen and not only hidden.
        EngineHost.StepSeconds(2f);
        Assert.Equal(time, gm.timeController.timebonus);

        // The ambient sound is made while music is still on, so it must start playing before the
        // sound and music buttons are toggled.
        AudioSource ambient = SceneSound(true);
        EngineHost.Step();
        Assert.True(ambient.isPlaying);
        pause.btnSound.onClick.Invoke();
        pause.btnMusic.onClick.Invoke();
        // The engine sound is created after both toggles, with playOnAwake set, yet it must stay
        // silent. SoundFollow therefore has to read the stored choice when it is enabled, not only
        // react to the buttons.
        AudioSource engine = SceneSound(false);
        EngineHost.Step();
        Assert.False(ambient.isPlaying);
        Assert.False(engine.isPlaying);
        Assert.False(Global.player.sound);
        Assert.False(Global.player.music);
        Assert.Equal(0f, SoundManager.instance.fxSource.volume);
        Assert.Equal(0f, SoundManager.instance.musicSource.volume);
        Assert.True(Player.Instance.audioSource.mute);
        // Reading the data back from Data shows the toggles were saved, not only changed on
        // Global.player.
        PlayerData saved = Data.Instance.LoadData();
        Assert.False(saved.sound);
        Assert.False(saved.music);

        pause.btnResume.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ItemManager.isPause);
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(pause.gameObject.activeSelf);
        // 1.1 seconds, rather than exactly one, lets at least one timer tick happen after resume
        // despite frame rounding.
        EngineHost.StepSeconds(1.1f);
        Assert.True(gm.timeController.timebonus > time);

        // Escape is held for exactly one step and then released, so only one pause toggle is seen.
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Step();
        EngineHost.SetKey(KeyCode.Escape, false);
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.btnMenu.gameObject.activeSelf);

        // Menu must leave Home with timeScale at 1 and the pause flag cleared, or the Home scene
        // would run frozen.
        pause.btnMenu.onClick.Invoke();
        EngineHost.Step();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ItemManager.isPause);

        // A new start of the game on the same saved data keeps the scene sounds silent.
        Global.player = Data.Instance.LoadData();
        // Sounds created after a reload of the saved data must stay silent for both kinds, so the
        // muted choice outlives the session.
        ambient = SceneSound(true);
        engine = SceneSound(false);
        EngineHost.Step();
        Assert.False(ambient.isPlaying);
        Assert.False(engine.isPlaying);
        Assert.Empty(EngineHost.Exceptions);
        // The default PlayerData is restored so later tests do not start with sound and music
        // turned off.
        Global.player = new PlayerData();
    }

    // A scene sound on SoundFollow: the ambient music, or an engine sound played on awake.
    static AudioSource SceneSound(bool music)
    {
        GameObject go = new GameObject(music ? "Ambient" : "Engine");
        // The object stays inactive while its components are added and set up, so SoundFollow's
        // start-up code runs only at SetActive(true), with musicNotSound and playOnAwake already
        // set.
        go.SetActive(false);
        AudioSource source = go.AddComponent<AudioSource>();
        // 22050 mono samples at 44100 Hz is a half-second clip, which gives the source something
        // to play.
        source.clip = AudioClip.Create(go.name, 22050, 1, 44100, false);
        SoundFollow follow = go.AddComponent<SoundFollow>();
        follow.musicNotSound = music;
        // Only the engine sound plays on awake. The ambient source is still expected to play, so
        // on the music path SoundFollow starts it by itself.
        follow.playOnAwake = !music;
        go.SetActive(true);
        return source;
    }

    [Fact]
    public void QuitPopupPausesUntilNoAndYesGoesHomeAtTheFurthestLevel()
    {
        GameManager gm = StartLevel(1);
        // backupLevelScene is raised to 3 after the level has loaded, so Yes can be seen to save
        // and return at this furthest level rather than at the one being played.
        GameManager.backupLevelScene = 3;
        UIQuitGameManager quit = gm.QuitGamePopup.GetComponent<UIQuitGameManager>();

        // Opening the popup alone must pause the game, which sets state to Pause and timeScale to
        // 0. No click is needed for that.
        gm.QuitGamePopup.SetActive(true);
        Assert.Equal(GameManager.State.Pause, GameManager.state);
        Assert.Equal(0f, Time.timeScale);
        quit.OnNoClick();
        Assert.False(gm.QuitGamePopup.activeSelf);
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        Assert.Equal(1f, Time.timeScale);
        // No must resume the run without ending it, so neither the victory nor the defeat popup
        // may appear.
        Assert.False(gm.VictoryPopup.activeSelf || gm.DefeatPopup.activeSelf);

        gm.QuitGamePopup.SetActive(true);
        quit.OnYesClick();
        // Yes copies backupLevelScene into levelScene and writes it to the save right away. The
        // scene change follows within the next 5 steps.
        Assert.Equal(3, GameManager.levelScene);
        Assert.Equal(3, Data.Instance.LoadData().level);
        EngineHost.Step(5);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The ship dies the way a hit kills it: an enemy bullet lands on it.
    internal static void HitShip()
    {
        GameObject shot = new GameObject("Shot");
        // The "Ebull" tag and a trigger collider placed on the ship are what count as an enemy
        // bullet hit. Three steps give the physics time to report the overlap.
        shot.tag = "Ebull";
        shot.transform.position = Player.Instance.transform.position;
        CircleCollider2D col = shot.AddComponent<CircleCollider2D>();
        col.radius = 0.2f;
        col.isTrigger = true;
        EngineHost.Step(3);
        // The shot is destroyed after the hit so it cannot strike the revived ship again.
        Object.Destroy(shot);
    }

    [Fact]
    public void DefeatPopupRevivesTheShipReplaysOrGoesHome()
    {
        GameManager gm = StartLevel(1);
        Vector3 start = Player.Instance.transform.localPosition;
        // A touch that begins and then moves for 10 steps drags the ship away from its start.
        // SetTouches() with no touches then lifts the finger. The NotEqual check makes the later
        // position check after revive meaningful.
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(540f, 400f), phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(800f, 600f), phase = TouchPhase.Moved });
        EngineHost.Step(10);
        EngineHost.SetTouches();
        Assert.NotEqual(start, Player.Instance.transform.localPosition);
        HitShip();
        Assert.Equal(GameManager.State.GameOver, GameManager.state);
        Assert.True(gm.DefeatPopup.activeSelf);
        Assert.False(Player.Instance.gameObject.activeSelf);

        // Revive must hide the popup, return to Playing, reactivate the ship at its start position
        // and show its safe zone.
        gm.DefeatPopup.GetComponent<UIDefeatManager>().OnReviveClick();
        EngineHost.Step();
        Assert.False(gm.DefeatPopup.activeSelf);
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        Assert.True(Player.Instance.gameObject.activeSelf);
        Assert.Equal(start, Player.Instance.transform.localPosition);
        Assert.True(Player.Instance.safeZone.activeSelf);

        // The second hit comes 4 seconds after the revive and is expected to kill the ship again
        // and reopen the defeat popup.
        EngineHost.StepSeconds(4f);
        HitShip();
        Assert.True(gm.DefeatPopup.activeSelf);
        gm.DefeatPopup.GetComponent<UIDefeatManager>().OnReplayClick();
        EngineHost.Step(5);
        // Replay reloads the Level scene, so the old GameManager is destroyed. Unity's overloaded
        // == reports a destroyed object as null, and GameManager.Instance is the new one.
        Assert.True(gm == null);
        GameManager replay = GameManager.Instance;
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        Assert.False(replay.DefeatPopup.activeSelf);

        // Home takes levelScene from backupLevelScene, so setting it to 2 just before the click
        // shows where the value comes from.
        GameManager.backupLevelScene = 2;
        replay.DefeatPopup.GetComponent<UIDefeatManager>().OnHomeClick();
        EngineHost.Step(5);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(2, GameManager.levelScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    // What LevelManager does after the last wave: WaitWin, which the GameManager turns into Win and the victory popup after 4.2 s.
    static UIVictoryManager Win(GameManager gm)
    {
        // Setting WaitWin directly stands in for clearing the last wave.
        GameManager.state = GameManager.State.WaitWin;
        // 300 steps is 5 seconds, enough for the 4.2 s delay (about 252 steps). The loop stops on
        // the first frame the popup shows.
        for (int i = 0; i < 300 && !gm.VictoryPopup.activeSelf; i++)
        {
            EngineHost.Step();
        }
        Assert.Equal(GameManager.State.Win, GameManager.state);
        return gm.VictoryPopup.GetComponent<UIVictoryManager>();
    }

    [Fact]
    public void VictoryAddsTheScoreAndSavesTheNextLevelUpToMaxTryNowLevel()
    {
        GameManager gm = StartLevel(1);
        gm.score = 100;
        // Starting from 100 and adding 40, the settled score must be at least 140. deltaScore
        // holds what has not yet been folded in, so score plus deltaScore read right after the
        // popup opens is the final total.
        gm.addScore(40);
        UIVictoryManager victory = Win(gm);
        int total = gm.score + gm.deltaScore;
        Assert.True(total >= 140);
        // One more step folds the pending amount into score and shows it in txtGold. The total is
        // then saved, and level 2 is saved as the next level.
        EngineHost.Step();
        Assert.Equal(total, gm.score);
        Assert.Equal(total.ToString(), victory.txtGold.text);
        Assert.Equal(2, GameManager.levelScene);
        PlayerData saved = Data.Instance.LoadData();
        Assert.Equal(total, saved.score);
        Assert.Equal(2, saved.level);
        // Below the last level the popup offers the remaining-level buttons, not the end ones.
        Assert.True(victory.GroupRemainLevelButton.activeSelf);
        Assert.False(victory.GroupEndLevelButton.activeSelf);

        victory.OnNextClick();
        // Next reloads the Level scene at level 2, destroying the old GameManager. The new
        // LevelManager reports level 2.
        EngineHost.Step(5);
        Assert.True(gm == null);
        Assert.Equal(2, GameManager.levelScene);
        Assert.Equal(2, Object.FindObjectOfType<LevelManager>().level);

        // At the last level (maxTryNowLevel) the end buttons show and no further level is saved.
        PlayerPrefs.SetInt("maxTryNowLevel", 2);
        EngineHost.Step(30);
        victory = Win(GameManager.Instance);
        EngineHost.Step();
        Assert.True(victory.GroupEndLevelButton.activeSelf);
        Assert.False(victory.GroupRemainLevelButton.activeSelf);
        Assert.Equal(2, GameManager.levelScene);
        Assert.Equal(2, Data.Instance.LoadData().level);

        victory.OnHomeClick();
        EngineHost.Step(5);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TimerCountsPlayingSecondsAndEndlessKeepsTheBestTimeOfTheHighestWave()
    {
        GameManager gm = StartLevel(1);
        TimeController timer = gm.timeController;
        Assert.Equal("Time:", timer.txtTime.text);
        int before = timer.timebonus;
        // 3.05 seconds gives exactly three whole-second ticks. The extra 0.05 covers the
        // accumulated frame time falling just short of 3.
        EngineHost.StepSeconds(3.05f);
        Assert.Equal(before + 3, timer.timebonus);
        Assert.Equal(timer.timebonus.ToString(), timer.mesh.text);
        // An open quit popup pauses the game, so two more seconds add nothing to timebonus.
        gm.QuitGamePopup.SetActive(true);
        EngineHost.StepSeconds(2f);
        Assert.Equal(before + 3, timer.timebonus);
        gm.QuitGamePopup.SetActive(false);

        // In a solo endless session the timer records the time of the highest wave reached, and a lower time on that wave.
        gm.endless = true;
        int wave = LevelManager.Instance.GetWave();
        // With endless on, the first update records the current wave as HighWave and 50 as its
        // best time.
        timer.timebonus = 50;
        EngineHost.Step();
        Assert.Equal(wave, PlayerPrefs.GetInt("HighWave"));
        Assert.Equal(50, ItemManager.Instance.GetBestTimeEndless());
        // 60 is slower than the stored 50 on the same wave, so the best time stays 50. 40 is
        // faster, so it replaces it.
        timer.timebonus = 60;
        EngineHost.Step();
        Assert.Equal(50, ItemManager.Instance.GetBestTimeEndless());
        timer.timebonus = 40;
        EngineHost.Step();
        Assert.Equal(40, ItemManager.Instance.GetBestTimeEndless());
        // Lowering HighWave to wave - 1 makes the current wave a new highest. So 70 is recorded
        // even though it is slower than 40, and HighWave is raised back to wave.
        PlayerPrefs.SetInt("HighWave", wave - 1);
        timer.timebonus = 70;
        EngineHost.Step();
        Assert.Equal(70, ItemManager.Instance.GetBestTimeEndless());
        Assert.Equal(wave, PlayerPrefs.GetInt("HighWave"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BootLoadsLanguageThenTheChosenSceneKeepingItsLoadingBar()
    {
        EngineHost.Reset();
        Global.player = Data.Instance.LoadData(); // a first start, with no save
        // isPvP starts true so the test can see that loading the endless scene clears it.
        GAMESTATE.isPvP = true;
        bool built = false;
        EngineHost.RegisterScene("EndLess", () => { built = true; new GameObject("EndLessUI"); });
        EngineHost.RegisterScene("MultiPlayerGame", () => new GameObject("MultiUI"));
        GameObject boot = new GameObject("Boot");
        // Boot is built while inactive so the loader's fields are wired before its start-up code
        // runs. ItemManager starts disabled because the loader is expected to enable it once the
        // language is ready.
        boot.SetActive(false);
        ItemManager items = boot.AddComponent<ItemManager>();
        items.enabled = false;
        GameObject bar = new GameObject("LoadingBar");
        bar.transform.SetParent(boot.transform, false);
        Image fill = bar.AddComponent<Image>();
        LoadingController loading = bar.AddComponent<LoadingController>();
        loading.endless = true;
        Localization.StartupLanguageLoader loader = boot.AddComponent<Localization.StartupLanguageLoader>();
        loader.itemManager = items;
        loader.loadController = loading;
        GameObject keep = new GameObject("Keep");
        // Keep carries DontDesTroyObject, and the test expects it to survive the scene change
        // while Boot is destroyed.
        keep.AddComponent<DontDesTroyObject>();
        boot.SetActive(true);

        EngineHost.Step();
        Assert.Empty(EngineHost.Exceptions);
        Assert.True(Localization.LocalizationManager.Instance.GetIsReady());
        Assert.True(items.enabled);
        // loadEnable is private, so reflection is used to read it. Its being true shows the loader
        // handed control to LoadingController after the language loaded.
        Assert.True((bool)typeof(LoadingController).GetField("loadEnable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loading));
        // On a first start with no save, the tutorial flag is set and the encrypted "loadAds"
        // value is stored as 0. The -1 default would show it had not been written.
        Assert.True(TSingleton<GameContext>.Instance.isTutorial);
        Assert.Equal(0, MGEncryptedData.GetInt("loadAds", -1));
        EngineHost.Step();
        // One step later the bar is partly filled, strictly between 0 and 1, so the load is seen
        // while in progress rather than already done.
        Assert.True(fill.fillAmount > 0f && fill.fillAmount < 1f);
        EngineHost.Step(5);
        Assert.True(built);
        Assert.Equal("EndLess", SceneManager.GetActiveScene().name);
        Assert.True(boot == null);
        Assert.True(keep != null);
        Assert.False(GAMESTATE.isPvP);

        // The two-player mode goes to its own scene and marks the session as PvP.
        GameObject multi = new GameObject("Loading");
        multi.AddComponent<Image>();
        multi.AddComponent<LoadingController>().multi = true;
        multi.AddComponent<DontDesTroyObject>();
        EngineHost.Step(6);
        Assert.Equal("MultiPlayerGame", SceneManager.GetActiveScene().name);
        Assert.True(GAMESTATE.isPvP);
        Assert.True(ItemManager.isLoadingMulti);
        Assert.Equal(1f, multi.GetComponent<Image>().fillAmount);
        Assert.Empty(EngineHost.Exceptions);
        // The PvP and multi-loading flags and levelScene are put back so later tests start in
        // single-player at level 1.
        GAMESTATE.isPvP = false;
        ItemManager.isLoadingMulti = false;
        GameManager.levelScene = 1;
    }

    /// <summary>
    /// Builds one level-select entry under list, with its image, button, child Text label, stars
    /// prefab and the on and off sprites it switches between.
    /// </summary>
    static LevelItem LevelButton(int level, Transform list, GameObject stars, Sprite on, Sprite off)
    {
        GameObject go = new GameObject("Level" + level);
        go.transform.SetParent(list, false);
        LevelItem item = go.AddComponent<LevelItem>();
        item.level = level;
        item.img = go.AddComponent<Image>();
        item.btnLevel = go.AddComponent<Button>();
        item.mesh = new GameObject("Number").AddComponent<Text>();
        item.mesh.transform.SetParent(go.transform, false);
        item.star = stars;
        item.activeSprite = on;
        item.deActive = off;
        return item;
    }

    static GameObject StarsPrefab()
    {
        // The stars are a prefab that LevelItem takes in. StarsShown later finds it among the
        // item's children and counts the three stars that are active.
        GameObject stars = EngineHost.CreatePrefab("Stars");
        StarOfLevel starOfLevel = stars.AddComponent<StarOfLevel>();
        starOfLevel.star1 = new GameObject("Star1");
        starOfLevel.star2 = new GameObject("Star2");
        starOfLevel.star3 = new GameObject("Star3");
        foreach (GameObject star in new[] { starOfLevel.star1, starOfLevel.star2, starOfLevel.star3 })
        {
            star.transform.SetParent(stars.transform, false);
        }
        return stars;
    }

    [Fact]
    public void NewStartRestoresTheSavedLevelAndMenuAfterAReplayKeepsIt()
    {
        EngineHost.Reset();
        SoundManager.existed = false;
        ItemManager.isPause = false;
        ItemManager.isBackSelectLV = false;
        // A run that reached level 4, then a new start of the game on the same saved data.
        Data.Instance.SaveData(new PlayerData { level = 4, backupLevel = 4 });
        Global.player = Data.Instance.LoadData();
        GameManager.levelScene = 1;
        GameManager.backupLevelScene = 1;
        GameObject boot = new GameObject("Boot");
        boot.SetActive(false);
        ItemManager items = boot.AddComponent<ItemManager>();
        items.enabled = false;
        boot.AddComponent<Localization.StartupLanguageLoader>().itemManager = items;
        boot.SetActive(true);
        EngineHost.Step();

        GameObject stars = StarsPrefab();
        LevelItem[] levels = new LevelItem[4];
        LevelScene.Register();
        // The Home scene's builder fills the levels array each time the scene is built, so after
        // every return to Home the array holds the new buttons.
        EngineHost.RegisterScene("Home", () =>
        {
            new GameObject("WaitScene").AddComponent<WaitScene>();
            Transform list = new GameObject("Levels").transform;
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = LevelButton(i + 1, list, stars, null, null);
            }
        });
        // Uses SoundScreenJobsTests' helper to put a SoundManager object in place before Home
        // loads.
        SoundScreenJobsTests.Sound("SoundManager");
        SceneManager.LoadScene("Home");
        EngineHost.Step(2);
        // All four numbers show, so the restored progress of 4 unlocks every button.
        Assert.Equal(new[] { "1", "2", "3", "4" }, System.Array.ConvertAll(levels, l => l.mesh.text));

        // Replaying level 1, then the pause popup's Menu.
        levels[0].btnLevel.onClick.Invoke();
        EngineHost.Step(30);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameManager.levelScene);
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Step();
        EngineHost.SetKey(KeyCode.Escape, false);
        // An extra step after releasing Escape lets the pause popup finish opening before Menu is
        // clicked.
        EngineHost.Step();
        GameManager.Instance.PauseGamePopup.GetComponent<UIPause>().btnMenu.onClick.Invoke();
        EngineHost.Step(2);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        // Replaying an earlier level and leaving through Menu keeps the saved level at 4 and the
        // fourth button unlocked.
        Assert.Equal("4", levels[3].mesh.text);
        Assert.Equal(4, Data.Instance.LoadData().level);

        // Replaying level 2 and winning it, then the victory popup's Home.
        levels[1].btnLevel.onClick.Invoke();
        EngineHost.Step(30);
        UIVictoryManager victory = Win(GameManager.Instance);
        EngineHost.Step();
        // Winning level 2 sets levelScene to 3. Both the saved level and the fourth button still
        // show 4, so a replay win never lowers progress.
        Assert.Equal(3, GameManager.levelScene);
        victory.OnHomeClick();
        EngineHost.Step(5);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal("4", levels[3].mesh.text);
        Assert.Equal(4, Data.Instance.LoadData().level);
        Assert.Empty(EngineHost.Exceptions);
        Global.player = new PlayerData();
        GameManager.levelScene = 1;
    }

    static int StarsShown(LevelItem item)
    {
        StarOfLevel stars = item.GetComponentInChildren<StarOfLevel>();
        int shown = 0;
        foreach (GameObject star in new[] { stars.star1, stars.star2, stars.star3 })
        {
            shown += star.activeSelf ? 1 : 0;
        }
        return shown;
    }

    [Fact]
    public void LevelSelectShowsLocksAndStarsAndPlaysAnUnlockedLevel()
    {
        EngineHost.Reset();
        SoundManager.existed = false;
        Global.player = Data.Instance.LoadData();
        ItemManager.isBackSelectLV = false;
        // Level 3 is the current level. PassCampaign2 and PassCampaign3 hold star counts of 3 and
        // 2, but only the passed level 2 is expected to show stars, and the current level 3 shows
        // none.
        GameManager.levelScene = 3;
        PlayerPrefs.SetInt("PassCampaign2", 3);
        PlayerPrefs.SetInt("PassCampaign3", 2);
        bool loaded = false;
        EngineHost.RegisterScene("Level", () => loaded = true);
        SoundManager sound = SoundScreenJobsTests.Sound("SoundManager");
        new GameObject("WaitScene").AddComponent<WaitScene>();

        GameObject stars = StarsPrefab();
        Sprite on = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        Sprite off = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        Transform list = new GameObject("Levels").transform;
        // The list stays inactive while the three entries are wired, so each LevelItem starts with
        // all its fields set.
        list.gameObject.SetActive(false);
        LevelItem passed = LevelButton(2, list, stars, on, off);
        LevelItem current = LevelButton(3, list, stars, on, off);
        LevelItem locked = LevelButton(4, list, stars, on, off);
        list.gameObject.SetActive(true);
        EngineHost.Step(10);

        Assert.Equal(3, StarsShown(passed));
        Assert.Equal("2", passed.mesh.text);
        Assert.Equal(on, passed.img.sprite);
        Assert.Equal(0, StarsShown(current));
        // The current level must not be drawn at 0.3 alpha, the faded look. The locked level shows
        // the off sprite and no number.
        Assert.NotEqual(0.3f, current.img.color.a);
        Assert.Equal(off, locked.img.sprite);
        Assert.Equal("", locked.mesh.text);

        // Clicking a locked level still plays the UI sound, but no scene loads and levelScene
        // stays 3.
        locked.btnLevel.onClick.Invoke();
        Assert.True(sound.uiSource.isPlaying);
        EngineHost.Step(5);
        Assert.False(loaded);
        Assert.Equal(3, GameManager.levelScene);

        // Choosing the passed level 2 moves levelScene to 2, keeps 3 as backupLevelScene, sets
        // difficultLevelCampaign to 2 and saves both levels before the Level scene loads.
        passed.btnLevel.onClick.Invoke();
        Assert.Equal(2, GameManager.levelScene);
        Assert.Equal(3, GameManager.backupLevelScene);
        Assert.Equal(2, GameManager.difficultLevelCampaign);
        PlayerData saved = Data.Instance.LoadData();
        Assert.Equal(2, saved.level);
        Assert.Equal(3, saved.backupLevel);
        EngineHost.Step(5);
        Assert.True(loaded);
        Assert.Empty(EngineHost.Exceptions);
        GameManager.difficultLevelCampaign = 0;
    }

    [Fact]
    public void MapSetupLaysALineFromEachLevelNodeToTheNext()
    {
        EngineHost.Reset();
        MGSetupMapLine map = new GameObject("Map").AddComponent<MGSetupMapLine>();
        map.linePrefab = new GameObject("Line");
        map.nodes = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            map.nodes[i] = new GameObject("Node" + i).transform;
        }
        // The nodes sit at (0,0), (0,96) and (96,192), so three nodes give two lines.
        map.nodes[1].position = new Vector3(0f, 96f, 0f);
        map.nodes[2].position = new Vector3(96f, 192f, 0f);
        map.Setup();

        Assert.Equal(2, map.lines.Count);
        // The first line spans 96 units straight up and has a y scale of 3, which is 96 divided by
        // 32.
        Assert.Equal(3f, map.lines[0].localScale.y, 3);
        Assert.True(Vector3.Distance(Vector3.up, map.lines[0].up) < 0.001f);
        // The second line starts at node 1 and points along (1,1), the diagonal to node 2.
        Assert.Equal(map.nodes[1].position, map.lines[1].position);
        Assert.True(Vector3.Distance(new Vector3(1f, 1f, 0f).normalized, map.lines[1].up) < 0.001f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BossGalleryAndDragOptionFollowTheirFlags()
    {
        EngineHost.Reset();
        // With lvBossSee at 8, boss 8 counts as seen and boss 12 does not.
        ItemManager.lvBossSee = 8;
        ItemManager.isDrag = false;
        CheckBoss seen = Boss(8);
        CheckBoss unseen = Boss(12);
        // The seen boss hides its lock and turns its view and its other parts from black to white.
        // The unseen one keeps its lock and stays black.
        Assert.False(seen.activeObj.activeSelf);
        Assert.Equal(Color.white, seen.viewObj.color);
        Assert.Equal(Color.white, seen.listOtherView[0].color);
        Assert.True(unseen.activeObj.activeSelf);
        Assert.Equal(Color.black, unseen.viewObj.color);

        CheckingTouch option = new GameObject("DragOption").AddComponent<CheckingTouch>();
        option.title = new GameObject("Title").AddComponent<TextMesh>();
        option.content = new GameObject("Content").AddComponent<TextMesh>();
        option.boxButton = option.gameObject.AddComponent<BoxCollider2D>();
        option.clButton = option.gameObject.AddComponent<SpriteRenderer>();
        // With drag off, the option's collider is disabled and its title and button are faded to
        // 0.3 alpha. Turning drag on re-enables the collider and shows the content in white.
        EngineHost.Step();
        Assert.False(option.boxButton.enabled);
        Assert.Equal(0.3f, option.title.color.a, 3);
        Assert.Equal(0.3f, option.clButton.color.a, 3);
        ItemManager.isDrag = true;
        EngineHost.Step();
        Assert.True(option.boxButton.enabled);
        Assert.Equal(Color.white, option.content.color);
        Assert.Empty(EngineHost.Exceptions);
        // The drag and boss flags are reset so other tests start with nothing seen and drag off.
        ItemManager.isDrag = false;
        ItemManager.lvBossSee = 0;
    }

    static CheckBoss Boss(int lvBoss)
    {
        GameObject go = new GameObject("Boss" + lvBoss);
        // The boss is built while inactive, and its sprites start black, so any white seen after
        // SetActive(true) comes from CheckBoss's start-up code.
        go.SetActive(false);
        CheckBoss boss = go.AddComponent<CheckBoss>();
        boss.lvBoss = lvBoss;
        boss.viewObj = go.AddComponent<SpriteRenderer>();
        boss.viewObj.color = Color.black;
        boss.listOtherView = new List<SpriteRenderer> { new GameObject("Part").AddComponent<SpriteRenderer>() };
        boss.listOtherView[0].color = Color.black;
        boss.activeObj = new GameObject("Lock");
        go.SetActive(true);
        return boss;
    }
}
