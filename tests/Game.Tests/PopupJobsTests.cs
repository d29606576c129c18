using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PopupJobsTests
{
    // A fresh run of the "Level" scene (the example's), with a "Home" scene to return to, played for half a second.
    static GameManager StartLevel(int level)
    {
        EngineHost.Reset();
        SoundManager.existed = false;
        Global.player = Data.Instance.LoadData();
        GameManager.backupLevelScene = level;
        ItemManager.isPause = false;
        LevelScene.Register();
        EngineHost.RegisterScene("Home", () => new GameObject("HomeUI"));
        LevelScene.Load(level);
        EngineHost.Step(30);
        return GameManager.Instance;
    }

    [Fact]
    public void PauseFreezesPlayAndKeepsSoundAndMusicChoices()
    {
        GameManager gm = StartLevel(1);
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
        EngineHost.StepSeconds(2f);
        Assert.Equal(time, gm.timeController.timebonus);

        pause.btnSound.onClick.Invoke();
        pause.btnMusic.onClick.Invoke();
        Assert.False(Global.player.sound);
        Assert.False(Global.player.music);
        Assert.Equal(0f, SoundManager.instance.fxSource.volume);
        Assert.Equal(0f, SoundManager.instance.musicSource.volume);
        Assert.True(Player.Instance.audioSource.mute);
        PlayerData saved = Data.Instance.LoadData();
        Assert.False(saved.sound);
        Assert.False(saved.music);

        pause.btnResume.onClick.Invoke();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ItemManager.isPause);
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(pause.gameObject.activeSelf);
        EngineHost.StepSeconds(1.1f);
        Assert.True(gm.timeController.timebonus > time);

        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Step();
        EngineHost.SetKey(KeyCode.Escape, false);
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.btnMenu.gameObject.activeSelf);

        pause.btnMenu.onClick.Invoke();
        EngineHost.Step();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ItemManager.isPause);
        Assert.NotNull(GameObject.Find("HomeUI"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void QuitPopupPausesUntilNoAndYesGoesHomeAtTheFurthestLevel()
    {
        GameManager gm = StartLevel(1);
        GameManager.backupLevelScene = 3;
        UIQuitGameManager quit = gm.QuitGamePopup.GetComponent<UIQuitGameManager>();

        gm.QuitGamePopup.SetActive(true);
        Assert.Equal(GameManager.State.Pause, GameManager.state);
        Assert.Equal(0f, Time.timeScale);
        quit.OnNoClick();
        Assert.False(gm.QuitGamePopup.activeSelf);
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gm.VictoryPopup.activeSelf || gm.DefeatPopup.activeSelf);

        gm.QuitGamePopup.SetActive(true);
        quit.OnYesClick();
        Assert.Equal(3, GameManager.levelScene);
        Assert.Equal(3, Data.Instance.LoadData().level);
        EngineHost.Step(5);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The ship dies the way a hit kills it: an enemy bullet lands on it.
    static void HitShip()
    {
        GameObject shot = new GameObject("Shot");
        shot.tag = "Ebull";
        shot.transform.position = Player.Instance.transform.position;
        CircleCollider2D col = shot.AddComponent<CircleCollider2D>();
        col.radius = 0.2f;
        col.isTrigger = true;
        EngineHost.Step(3);
        Object.Destroy(shot);
    }

    [Fact]
    public void DefeatPopupRevivesTheShipReplaysOrGoesHome()
    {
        GameManager gm = StartLevel(1);
        Vector3 start = Player.Instance.transform.localPosition;
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(540f, 400f), phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(800f, 600f), phase = TouchPhase.Moved });
        EngineHost.Step(10);
        EngineHost.SetTouches();
        HitShip();
        Assert.Equal(GameManager.State.GameOver, GameManager.state);
        Assert.True(gm.DefeatPopup.activeSelf);
        Assert.False(Player.Instance.gameObject.activeSelf);

        gm.DefeatPopup.GetComponent<UIDefeatManager>().OnReviveClick();
        EngineHost.Step();
        Assert.False(gm.DefeatPopup.activeSelf);
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        Assert.True(Player.Instance.gameObject.activeSelf);
        Assert.Equal(start, Player.Instance.transform.localPosition);
        Assert.True(Player.Instance.safeZone.activeSelf);

        EngineHost.StepSeconds(4f);
        HitShip();
        Assert.True(gm.DefeatPopup.activeSelf);
        gm.DefeatPopup.GetComponent<UIDefeatManager>().OnReplayClick();
        EngineHost.Step(5);
        Assert.True(gm == null);
        GameManager replay = GameManager.Instance;
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        Assert.False(replay.DefeatPopup.activeSelf);

        GameManager.backupLevelScene = 2;
        replay.DefeatPopup.GetComponent<UIDefeatManager>().OnHomeClick();
        EngineHost.Step(5);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(2, GameManager.levelScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void VictoryAddsTheScoreSavesTheNextLevelUpToMaxTryNowLevel()
    {
        GameManager gm = StartLevel(1);
        gm.score = 100;
        gm.deltaScore = 40;
        GameManager.state = GameManager.State.WaitWin;
        EngineHost.StepSeconds(4.3f);
        Assert.Equal(GameManager.State.Win, GameManager.state);
        UIVictoryManager victory = gm.VictoryPopup.GetComponent<UIVictoryManager>();
        Assert.True(gm.VictoryPopup.activeSelf);
        EngineHost.Step();
        Assert.Equal(140, gm.score);
        Assert.Equal("140", victory.txtGold.text);
        Assert.Equal(2, GameManager.levelScene);
        PlayerData saved = Data.Instance.LoadData();
        Assert.Equal(140, saved.score);
        Assert.Equal(2, saved.level);
        Assert.True(victory.GroupRemainLevelButton.activeSelf);
        Assert.False(victory.GroupEndLevelButton.activeSelf);

        victory.OnNextClick();
        EngineHost.Step(5);
        Assert.True(gm == null);
        Assert.Equal(2, GameManager.levelScene);
        Assert.NotNull(Object.FindObjectOfType<LevelManager>());

        // At the last level (maxTryNowLevel) the end buttons show and no further level is saved.
        PlayerPrefs.SetInt("maxTryNowLevel", 2);
        gm = GameManager.Instance;
        EngineHost.Step(30);
        GameManager.state = GameManager.State.WaitWin;
        EngineHost.StepSeconds(4.4f);
        victory = gm.VictoryPopup.GetComponent<UIVictoryManager>();
        Assert.True(victory.GroupEndLevelButton.activeSelf);
        Assert.False(victory.GroupRemainLevelButton.activeSelf);
        Assert.Equal(2, GameManager.levelScene);
        Assert.Equal(2, Data.Instance.LoadData().level);

        victory.OnHomeClick();
        EngineHost.Step(5);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }
}
