/*
 * Drives endless mode through the engine host. A registered "Endless" scene builds the level
 * scene, switches the game manager to endless and adds a hidden wave title with an endless
 * LevelManager. Twelve wave prefabs carrying ConfigEndless are registered as resources. Each test
 * resets the host, loads the scene and steps simulated time, then reads singletons such as
 * LevelManager, GameManager, Score and PlayerController. Two tests load the scene a second time
 * within the same test and expect the saved progress, or its absence, to decide how the second run
 * starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// An endless session saves on every wave (GameManager.SaveEndless) and the next session resumes it (StartEndless).
public class SessionJobsTests
{
    // The "Level" scene of LevelScene set up for endless, with the endless LevelManager the scene holds and empty endless waves.
    static void RegisterEndless()
    {
        EngineHost.RegisterScene("Endless", () =>
        {
            LevelScene.Build();
            GameManager gm = Object.FindObjectOfType<GameManager>();
            // These flags are set before the scene's objects wake, so GameManager starts up in
            // endless mode rather than campaign.
            gm.isCampaign = false;
            gm.endless = true;
            GameObject go = new GameObject("LevelManager");
            GameObject title = new GameObject("TitleWave");
            title.transform.SetParent(go.transform, false);
            title.AddComponent<TextMesh>();
            GameObject round = new GameObject("Round");
            round.transform.SetParent(title.transform, false);
            round.AddComponent<TextMesh>();
            // The title starts hidden, and the wave flow shows it (the "ROUND title" step in the
            // first test).
            title.SetActive(false);
            go.AddComponent<LevelManager>().endless = true; // the scene's objects wake after it is built
        });
        // Four maps times three waves gives twelve prefabs, named Level5-1 through Level8-3; for
        // example, map 6 and wave 2 give "Level6-2".
        for (int map = 5; map <= 8; map++)
        {
            for (int wave = 1; wave <= 3; wave++)
            {
                GameObject prefab = EngineHost.CreatePrefab("Level" + map + "-" + wave);
                prefab.AddComponent<ConfigEndless>();
                // It is registered under its own name, so a resource lookup by that string finds
                // it.
                EngineHost.RegisterResource(prefab.name, prefab);
            }
        }
    }

    /// <summary>
    /// Spawns a bonus two units above the ship and waits 1.5 s; the first test's later asserts
    /// depend on both pickups having taken effect by then.
    /// </summary>
    static void Pickup(int type)
    {
        Vector3 pos = PlayerController.Instance.transform.position + Vector3.up * 2;
        PoolUtils.Spawn<BonusController>("Bonus", pos, Quaternion.identity).SetType(type);
        EngineHost.StepSeconds(1.5f);
    }

    [Fact]
    public void EndlessSessionResumesFromItsLastWaveSave()
    {
        EngineHost.Reset();
        // A fixed seed makes the random choices made during the run repeat from one run to the
        // next.
        Random.InitState(7);
        RegisterEndless();
        SceneManager.LoadScene("Endless");
        EngineHost.Step();
        EngineHost.StepSeconds(1.1f); // StartEndless: wave 1
        Assert.Equal(1, LevelManager.Instance.GetWave());
        Pickup(BonusController.SHIP_3_INDEX);
        Pickup(BonusController.BULLET_ITEM_INDEX);
        Singleton<Score>.Instance.AddPoint(500);
        // The player loses one of three lives, so 2 lives and 500 points are the state the wave-2
        // save must carry.
        GameManager.Instance.LoseLife();
        EngineHost.StepSeconds(2f); // the ROUND title, then the wave shows
        Object.Destroy(Object.FindObjectOfType<ConfigEndless>().gameObject); // wave cleared
        EngineHost.StepSeconds(1.1f); // wave 2 is made and saved
        Assert.Equal(2, LevelManager.Instance.GetWave());

        // The second load is the next session, and it must read back what wave 2 saved.
        SceneManager.LoadScene("Endless");
        EngineHost.Step();
        // Right after the load, before the resume step, the score is still 0, so the 500 checked
        // later comes from the save.
        Assert.Equal(0, Singleton<Score>.Instance.score);
        EngineHost.StepSeconds(1.1f);

        Assert.Equal(2, GameManager.Instance.endlessLife);
        Assert.Equal("2", Object.FindObjectOfType<GroupLife>().txtLife.text);
        Assert.Equal(500, Singleton<Score>.Instance.score);
        Assert.Equal(2, LevelManager.Instance.GetWave());
        Assert.Equal(BonusController.SHIP_3_INDEX, PlayerController.Instance.typeBull);
        Assert.True(Player.Instance.playerType[BonusController.SHIP_3_INDEX].activeSelf);
        Assert.Equal(1, PlayerController.Instance.levelBull);
        Assert.Equal("2", PowerController.Instance.txtPower.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LosingTheLastEndlessLifeEndsTheRunAndTheNextEntryStartsAnew()
    {
        EngineHost.Reset();
        RegisterEndless();
        SceneManager.LoadScene("Endless");
        EngineHost.Step();
        EngineHost.StepSeconds(1.1f); // StartEndless: wave 1, saved
        // Three hits use up all three starting lives; each 3.5 s wait lets the next bullet count.
        for (int hit = 0; hit < 3; hit++)
        {
            PoolUtils.Spawn("EBull", PlayerController.Instance.transform.position, Quaternion.identity); // an enemy bullet reaches the ship
            EngineHost.StepSeconds(3.5f); // past the safe zone
        }
        Assert.Equal(GameManager.State.GameOver, GameManager.state);
        Assert.True(GameManager.Instance.DefeatPopup.activeSelf);

        // Because the run ended in game over, this load starts over with 3 lives at wave 1 instead
        // of resuming.
        SceneManager.LoadScene("Endless");
        EngineHost.Step();
        EngineHost.StepSeconds(1.1f);

        Assert.Equal(3, GameManager.Instance.endlessLife);
        Assert.Equal("3", Object.FindObjectOfType<GroupLife>().txtLife.text);
        Assert.Equal(1, LevelManager.Instance.GetWave());
        Assert.Equal(GameManager.State.Playing, GameManager.state);
    }

    [Fact]
    public void ShipHitInEndlessStaysImmuneWhileItsSafeZoneShows()
    {
        EngineHost.Reset();
        RegisterEndless();
        SceneManager.LoadScene("Endless");
        EngineHost.Step();
        EngineHost.StepSeconds(1.1f);
        PoolUtils.Spawn("EBull", PlayerController.Instance.transform.position, Quaternion.identity);
        // 2.5 s after the hit, one life is gone and the shield is still showing.
        EngineHost.StepSeconds(2.5f);
        Assert.Equal(2, GameManager.Instance.endlessLife);
        Assert.True(Player.Instance.safeZone.activeSelf);

        // A second bullet inside the shown shield costs nothing.
        PoolUtils.Spawn("EBull", PlayerController.Instance.transform.position, Quaternion.identity);
        // The bullet is spawned on the ship, so it overlaps at once, yet the lives stay at 2.
        EngineHost.StepSeconds(0.2f);
        Assert.Equal(2, GameManager.Instance.endlessLife);
        Assert.Empty(EngineHost.Exceptions);
    }
}
