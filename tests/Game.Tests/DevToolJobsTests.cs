/*
 * Runs the developer tools the way a developer would: the setup screen and its data editor, the
 * data tool, the screenshot and hotkey helpers, the dummy DPS test, the boss editor and the
 * vibrator. Start opens a fresh world or one on the last saved data. Helpers build each scene by
 * hand, Fill standing in for the scene file's wiring. BossFight loads a one-part boss through a
 * registered BossCampaign scene, and the DPS and boss-editor tests start from it. Most tests end
 * by checking that EngineHost recorded no exception.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs 37, 38 and 43: the save store, the developer tools and vibration, used as a developer uses them.
public class DevToolJobsTests
{
    // A start of the program, fresh or on the data the last one saved: the save store and the player's record load again.
    static void Start(bool onSavedData)
    {
        if (onSavedData)
        {
            // Restart keeps what the last run saved, while Reset starts from nothing. The setup
            // test relies on this to read its own save back.
            EngineHost.Restart();
        }
        else
        {
            EngineHost.Reset();
        }
        // Setting the private static _encData to null and isIniting to true returns the store to
        // its not-yet-loaded state; otherwise the statics would carry values over from the
        // previous start.
        typeof(MGEncryptedData).GetField("_encData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        MGEncryptedData.isIniting = true;
        // The player's record is rebuilt from the store after that reset, so Global.player
        // reflects the save.
        Global.player = Data.Instance.LoadData();
        SoundManager.existed = false;
    }

    // What the scene file gives a panel: a child carrying the UI part of each UI field, an inactive object for each GameObject field.
    static void Fill(MonoBehaviour panel)
    {
        // GetFields() with no flags returns only public fields, so private fields are left unset.
        foreach (FieldInfo f in panel.GetType().GetFields())
        {
            // Checking the namespace catches every UnityEngine.UI type (Text, InputField,
            // Dropdown, Toggle, Slider). AddComponent(Type) puts that component on a child named
            // after the field.
            if (f.FieldType.Namespace == "UnityEngine.UI")
            {
                f.SetValue(panel, BossJobsTests.Child(f.Name, panel.transform).AddComponent(f.FieldType));
            }
            else if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(panel, BossJobsTests.Child(f.Name, panel.transform, false));
            }
        }
    }

    // The setup scene: the save store's loader, the setup screen and its data editor with the editor's row.
    static MGDebugSetup SetupScene()
    {
        new GameObject("CryptoLoader").AddComponent<MGCryptoLoader>();
        GameObject root = new GameObject("DebugSetup");
        root.SetActive(false);
        MGDebugSetup setup = root.AddComponent<MGDebugSetup>();
        Fill(setup);
        // The editor starts inactive; the test opens it through OnClickEditor.
        setup.dataEditor = BossJobsTests.Child("DataEditor", root.transform, false).AddComponent<MGDataEditor>();
        Fill(setup.dataEditor);
        // Rows are placed directly under the editor's own transform.
        setup.dataEditor.fieldContainer = setup.dataEditor.transform;
        // prefabField is a GameObject that Fill created above. It gets the row component, and Fill
        // then gives that component its label and input children.
        Fill(setup.dataEditor.prefabField.AddComponent<MGDataEditorField>());
        root.SetActive(true);
        return setup;
    }

    /// <summary>
    /// Values entered on the setup screen survive a restart: level 7, 1234 gold, and drones "1, 3",
    /// read back as mini ships 1 and 3 on and ship 2 off. Wings "2, 5" are shown back as "2,5", and
    /// the editor lists mileStoneWave 25 and the generated device id.
    /// </summary>
    [Fact]
    public void DebugSetupSavesItsFieldsForTheNextStartAndTheDataEditorListsThem()
    {
        Start(false);
        MGDebugSetup setup = SetupScene();
        setup.ifLevelUnlock.text = "7";
        setup.ifGold.text = "1234";
        setup.ifDrones.text = "1, 3";
        setup.ifWingUnlocks.text = "2, 5";
        setup.ifEndlessWaveStage.text = "25";
        setup.OnSave();
        setup.OnClickGenDeviceId();
        // The id is read before the restart so it can be compared with what the editor lists
        // afterwards.
        string deviceId = MGCryptoLoader.instance.deviceId;

        Start(true);
        setup = SetupScene();
        ItemManager items = new GameObject("ItemManager").AddComponent<ItemManager>();
        Assert.Equal(7, Global.player.level);
        Assert.Equal(1234, items.gold);
        Assert.Equal(new[] { 1, 0, 1 }, new[] { items.GetMiniShip(1), items.GetMiniShip(2), items.GetMiniShip(3) });
        setup.RefreshStrWings();
        Assert.Equal("2,5", setup.ifWingUnlocks.text);

        setup.OnClickEditor();
        // An empty filter lists every field.
        setup.dataEditor.OnFilterEditEnd("");
        MGDataEditorField[] rows = setup.dataEditor.fieldContainer.GetComponentsInChildren<MGDataEditorField>();
        Assert.Contains(rows, r => r.txtLabel.text == "mileStoneWave" && r.inputField.text == "25");
        Assert.Contains(rows, r => r.txtLabel.text == "fakeDeviceId" && r.inputField.text == deviceId);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The data tool's scene: the save store's loader and the tool's form.
    static MGDataTool DataTool()
    {
        new GameObject("CryptoLoader").AddComponent<MGCryptoLoader>();
        MGDataTool tool = new GameObject("DataTool").AddComponent<MGDataTool>();
        Fill(tool);
        return tool;
    }

    /// <summary>
    /// An encrypted save the store cannot parse is written straight into PlayerPrefs. After
    /// OnClickClearData, the store writes and reads gold normally again.
    /// </summary>
    [Fact]
    public void DataToolClearsASaveWhoseStoreCannotBeRead()
    {
        Start(false);
        PlayerPrefs.SetString(MGEncryptedData.CRYPTO_DATA_KEY, MGCryptography.Encrypt("000001" + new string('x', 100)));
        MGDebug.settingsLoaded = false;
        // The DataTool name is registered as an empty scene, so a load of it during the clear has
        // something to open.
        EngineHost.RegisterScene("DataTool", () => { });
        DataTool().OnClickClearData();
        MGEncryptedData.SetInt("gold", 50);
        Assert.Equal(50, MGEncryptedData.GetInt("gold"));
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// A stars-hard value of 121 is over the maximum level, so the change is refused and the status
    /// shows the message below. The device id and account type are filled so the form is otherwise
    /// complete.
    /// </summary>
    [Fact]
    public void DataToolRejectsAStarHardLevelAboveTheMaxLevel()
    {
        Start(false);
        MGDataTool tool = DataTool();
        tool.ifDeviceID.text = "device-1";
        tool.dAccountType.options = new List<Dropdown.OptionData> { new Dropdown.OptionData("None"), new Dropdown.OptionData("Device") };
        tool.dAccountType.value = 1;
        tool.ifStarHard.text = "121";
        tool.OnClickChangeData();
        Assert.Equal("\nLevel Stars Hard bị vượt quá level max", tool.status.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// The key is held for one frame and released for one, so code that reads key presses each
    /// frame sees exactly one press.
    /// </summary>
    static void Press(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.Step();
        EngineHost.SetKey(key, false);
        EngineHost.Step();
    }

    /// <summary>
    /// Level 1 is played for up to 360 frames until four enemies are up. F4, with the screenshot
    /// manager present, clears them all. F3, with the lite hotkeys present, deactivates the ship
    /// and sets GameOver.
    /// </summary>
    [Fact]
    public void ScreenshotBombClearsTheEnemiesAndSuicideHotkeyEndsTheShip()
    {
        Start(false);
        LevelScene.Register();
        LevelScene.Load(1);
        for (int frame = 0; frame < 360 && Object.FindObjectsOfType<Enemy>().Length < 4; frame++)
        {
            EngineHost.Step();
        }
        Assert.Equal(4, Object.FindObjectsOfType<Enemy>().Length);

        new GameObject("Screenshots").AddComponent<MGScreenshotManager>();
        Press(KeyCode.F4);
        Assert.Empty(Object.FindObjectsOfType<Enemy>());

        new GameObject("Hotkeys").AddComponent<MGDebugHotkeyLite>();
        Press(KeyCode.F3);
        Assert.False(Player.Instance.gameObject.activeSelf);
        Assert.Equal(GameManager.State.GameOver, GameManager.state);
        Assert.Empty(EngineHost.Exceptions);
    }

    // A boss campaign session of the "Level" scene: GameManager loads a one-part boss whose part the ship's bullets can hit.
    static MGBossController_OLD BossFight()
    {
        Start(false);
        EngineHost.RegisterScene("BossCampaign", () =>
        {
            LevelScene.Build();
            GameManager gm = Object.FindObjectOfType<GameManager>();
            gm.isCampaign = false;
            gm.bossCampaign = true;
        });
        // One part with a share of 1 holds the boss's whole 1000 hp. The Enemy layer and a trigger
        // collider let the ship's bullets hit that part.
        BossJobsTests.Boss boss = BossJobsTests.BuildBoss(EngineHost.CreatePrefab("LevelBoss1-1"), 1000, new[] { 1f });
        boss.parts[0].gameObject.layer = LayerMask.NameToLayer("Enemy");
        boss.parts[0].gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        // The boss is registered at the resource path the campaign loads for level 1 at boss
        // difficulty 1, which are set below.
        EngineHost.RegisterResource("DataBossCampaign/LevelBoss1-1", boss.root);
        GameManager.levelScene = 1;
        GameManager.difficultLevelBoss = 1;
        SceneManager.LoadScene("BossCampaign");
        EngineHost.Step();
        return Object.FindObjectOfType<MGBossController_OLD>();
    }

    /// <summary>
    /// DPS is worked out as the tool shows it, as hp lost divided by the seconds elapsed, and must
    /// match its one-decimal text. The second half runs ship 9 to its end, starts again at ship 0
    /// and finishes after one second, which must leave curShip at 1 and results starting with Ship
    /// 1.
    /// </summary>
    [Fact]
    public void DummyTestShowsTheDamageTheShipDealsPerSecond()
    {
        MGBossController_OLD boss = BossFight();
        GameObject debugPanel = new GameObject("DebugHotkey");
        debugPanel.SetActive(false);
        debugPanel.AddComponent<MGDebugHotkey>().toggleEnablePlayerCol = BossJobsTests.Child("PlayerCol", debugPanel.transform).AddComponent<Toggle>();
        debugPanel.SetActive(true);
        MGDummyTest dummy = new GameObject("DummyTest").AddComponent<MGDummyTest>();
        Fill(dummy);
        dummy.mgBoss = boss;

        dummy.StartTest(0);
        float start = Time.time;
        EngineHost.StepSeconds(3f);
        float dps = (boss.maxHp - boss.hp) / (Time.time - start);
        Assert.True(dps > 0);
        Assert.Equal("DPS: " + dps.ToString("F1"), dummy.txtDps.text);

        // A run that has ended on the last ship is followed by a new run that records its ships again.
        Player.Instance.laserSkills = new[] { BossJobsTests.Child("Laser", Player.Instance.transform) };
        Player.Instance.lazeMainLeft10 = BossJobsTests.Child("Left10", Player.Instance.transform).AddComponent<LineRenderer>();
        Player.Instance.lazeMainRight10 = BossJobsTests.Child("Right10", Player.Instance.transform).AddComponent<LineRenderer>();
        dummy.StartTest(9);
        dummy.OnFinishTest();
        dummy.StartTest(0);
        EngineHost.StepSeconds(1f);
        dummy.OnFinishTest();
        Assert.Equal(1, dummy.curShip);
        Assert.StartsWith("Ship 1: Time 1, DPS: ", dummy.txtResults.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// Moving the slider to 1.5 scales maxHp and hp by 1.5 at once through the listener. After a
    /// step the label shows the new total and 150.0%.
    /// </summary>
    [Fact]
    public void BossEditorHpSliderScalesTheBossHp()
    {
        MGBossController_OLD boss = BossFight();
        GameObject panel = new GameObject("BossEditor");
        panel.SetActive(false);
        MGBossEdit_BossInfo editor = panel.AddComponent<MGBossEdit_BossInfo>();
        Fill(editor);
        editor.boss = boss;
        editor.prefabModInfo = EngineHost.CreatePrefab("MGModuleInfo");
        editor.prefabModInfo.AddComponent<MGBossEdit_ModuleInfo>().txtInfo = editor.prefabModInfo.AddComponent<Text>();
        // Raising maxValue to 2 lets the slider reach 1.5; at Slider's default maximum of 1 the
        // value would be clamped.
        editor.sliderHP.maxValue = 2f;
        editor.sliderHP.onValueChanged.AddListener(editor.OnSliderHPChange);
        panel.SetActive(true);
        EngineHost.Step();

        float maxHp = boss.maxHp;
        float hp = boss.hp;
        editor.sliderHP.value = 1.5f;
        Assert.Equal(1.5f * maxHp, boss.maxHp);
        Assert.Equal(1.5f * hp, boss.hp, 2);
        EngineHost.Step();
        Assert.Equal("TOTAL HP: " + boss.maxHp + " (150.0%)", editor.txtSliderHP.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// With shares of 0.25, 0.25 and 0.5, pulling the first paired part to 0.9 gives each part of
    /// the pair 0.49. That leaves 1 − 2 × 0.49 = 0.02 for the third part, and the parts' maxHp
    /// still add up to the boss's maxHp.
    /// </summary>
    [Fact]
    public void BossEditorKeepsAPairedPartsShareWithinTheWholeHp()
    {
        Start(false);
        new GameObject("Camera").AddComponent<Camera>().tag = "MainCamera";
        BossJobsTests.BossScene();
        GameObject root = new GameObject("LevelBoss1-1");
        root.SetActive(false);
        BossJobsTests.Boss boss = BossJobsTests.BuildBoss(root, 1000, new[] { 0.25f, 0.25f, 0.5f });
        // Pairing is set on both sides, so each of the two parts names the other.
        boss.parts[0].pairedModules = new[] { boss.parts[1] };
        boss.parts[1].pairedModules = new[] { boss.parts[0] };
        root.SetActive(true);
        GameObject panel = new GameObject("BossEditor");
        panel.SetActive(false);
        MGBossEdit_BossInfo editor = panel.AddComponent<MGBossEdit_BossInfo>();
        Fill(editor);
        editor.boss = boss.ctrl;
        editor.prefabModInfo = EngineHost.CreatePrefab("MGModuleInfo");
        Fill(editor.prefabModInfo.AddComponent<MGBossEdit_ModuleInfo>());
        panel.SetActive(true);
        EngineHost.Step();

        // the paired part's slider pulled to 90%: the pair takes all but the third part's minimum
        editor.moduleInfos[0].OnSliderHPChange(0.9f);
        Assert.Equal(0.49f, boss.parts[0].parentHealthShare, 3);
        Assert.Equal(0.49f, boss.parts[1].parentHealthShare, 3);
        Assert.Equal(boss.ctrl.maxHp, boss.parts.Sum(p => p.maxHp), 1);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// A duration of 100 gives a buzz every 0.1 s, so 0.35 s holds four, at 0, 0.1, 0.2 and 0.3 s.
    /// No buzz follows Stop.
    /// </summary>
    [Fact]
    public void VibratorBuzzesEveryDurationWhileLoopingUntilStopped()
    {
        Start(false);
        GameObject buzzer = new GameObject("Buzzer");
        buzzer.SetActive(false);
        MGVibrator vibrator = buzzer.AddComponent<MGVibrator>();
        vibrator.duration = 100;
        buzzer.SetActive(true);

        EngineHost.StepSeconds(0.35f);
        Assert.Equal(4, Handheld.vibrateCount);
        vibrator.Stop();
        EngineHost.StepSeconds(0.5f);
        Assert.Equal(4, Handheld.vibrateCount);
        Assert.Empty(EngineHost.Exceptions);
    }
}
