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
            EngineHost.Restart();
        }
        else
        {
            EngineHost.Reset();
        }
        typeof(MGEncryptedData).GetField("_encData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        MGEncryptedData.isIniting = true;
        Global.player = Data.Instance.LoadData();
        SoundManager.existed = false;
    }

    // What the scene file gives a panel: a child carrying the UI part of each UI field, an inactive object for each GameObject field.
    static void Fill(MonoBehaviour panel)
    {
        foreach (FieldInfo f in panel.GetType().GetFields())
        {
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
        setup.dataEditor = BossJobsTests.Child("DataEditor", root.transform, false).AddComponent<MGDataEditor>();
        Fill(setup.dataEditor);
        setup.dataEditor.fieldContainer = setup.dataEditor.transform;
        Fill(setup.dataEditor.prefabField.AddComponent<MGDataEditorField>());
        root.SetActive(true);
        return setup;
    }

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
        setup.dataEditor.OnFilterEditEnd("");
        MGDataEditorField[] rows = setup.dataEditor.fieldContainer.GetComponentsInChildren<MGDataEditorField>();
        Assert.Contains(rows, r => r.txtLabel.text == "mileStoneWave" && r.inputField.text == "25");
        Assert.Contains(rows, r => r.txtLabel.text == "fakeDeviceId" && r.inputField.text == deviceId);
        Assert.Empty(EngineHost.Exceptions);
    }

    static void Press(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.Step();
        EngineHost.SetKey(key, false);
        EngineHost.Step();
    }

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
}
