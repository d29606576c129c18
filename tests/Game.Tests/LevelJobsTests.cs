/*
 * Plays the "Level" scene through EngineHost frame by frame and checks the game's managers,
 * singletons, pools and saved prefs. Scenarios begin with Start, Load, Boot or their own scene
 * registration, which reset the shared frame counter that PlayUntil advances, so a finger sweep
 * continues across several PlayUntil calls in one scenario. Some scenarios build their own boot
 * flow, boss world, event level or crystal waves. Others add drones and pickups to the loaded
 * player before stepping. The VIP scenario puts back the statics it changes in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 1-8 and 11: the "Level" scene the example builds (LevelScene), played through the game's classes.
public class LevelJobsTests
{
    /// <summary>
    /// This counter indexes LevelScene.Sweep, so the finger's path resumes where the previous
    /// PlayUntil stopped; it is zeroed on each load.
    /// </summary>
    static int frame;

    void Start(int level)
    {
        EngineHost.Reset();
        // A fixed seed makes the random choices repeat from run to run.
        UnityEngine.Random.InitState(7);
        Load(level);
    }

    // Loads the level as the level select does, with this prefab as its first wave when one is given.
    internal static void Load(int level, GameObject wave = null)
    {
        LevelScene.Register();
        if (wave != null)
        {
            // The wave is registered under the name the level loads first, e.g. "Level2-1" for
            // level 2.
            EngineHost.RegisterResource("Level" + level + "-1", wave);
        }
        LevelScene.Load(level);
        frame = 0;
    }

    // Steps frames with the example's sweeping finger (or none) until the condition holds; false at the cap.
    internal static bool PlayUntil(Func<bool> done, float seconds, bool sweep = true)
    {
        // The cap is counted in frames from the current one, e.g. 610 s at a frame time of 0.25
        // gives 2440 frames. Returning on success skips frame++, so the next call replays that
        // sweep position once.
        for (int end = frame + (int)(seconds / EngineHost.FrameTime); frame < end; frame++)
        {
            if (sweep)
            {
                LevelScene.Sweep(frame);
            }
            EngineHost.Step();
            // The condition is checked after each step, so it can succeed on the first frame.
            if (done())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The manager is looked up on each use because every load builds a new one.
    /// </summary>
    static LevelManager Levels { get { return UnityEngine.Object.FindObjectOfType<LevelManager>(); } }

    [Fact]
    public void SessionStartsTheCampaignLevel()
    {
        Start(1);
        // Two frames let the scene start.
        EngineHost.Step(2);

        Assert.Equal(GameManager.State.Playing, GameManager.state);
        Assert.Equal(1, Levels.level);
        Assert.Equal(1, Levels.GetWave());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Camera>().GetComponent<CameraFollow>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LevelManagerGoesFromWaveToWaveToWaitWin()
    {
        Start(1);
        var waves = new List<int>();

        Assert.True(PlayUntil(() =>
        {
            // A wave number is added only when it differs from the last one recorded, so the list
            // holds the distinct waves in order.
            if (waves.LastOrDefault() != Levels.GetWave()) waves.Add(Levels.GetWave());
            return GameManager.state == GameManager.State.WaitWin;
        }, 90));

        Assert.Equal(new[] { 1, 2, 3 }, waves);
    }

    [Fact]
    public void EnemyWaveFromDataSpawnsAndFliesItsPaths()
    {
        Start(1);
        // The sweep is off, so no touch disturbs the wave while its four enemies spawn.
        Assert.True(PlayUntil(() => UnityEngine.Object.FindObjectsOfType<Enemy>().Length == 4, 6, false));
        Assert.Equal(4, SpawnEnemy.count);

        // After four more seconds the paths have brought two enemies to x = ±2.4, y = 3.5.
        EngineHost.StepSeconds(4f);

        Enemy[] enemies = UnityEngine.Object.FindObjectsOfType<Enemy>();
        Assert.Contains(enemies, e => Vector3.Distance(e.transform.position, new Vector3(-2.4f, 3.5f, 0)) < 0.01f);
        Assert.Contains(enemies, e => Vector3.Distance(e.transform.position, new Vector3(2.4f, 3.5f, 0)) < 0.01f);
    }

    [Fact]
    public void RockWaveFromDataFalls()
    {
        Start(1);
        Assert.True(PlayUntil(() => Levels.GetWave() == 2 && UnityEngine.Object.FindObjectOfType<Stone>() != null, 30));
        Stone rock = UnityEngine.Object.FindObjectOfType<Stone>();
        float y = rock.transform.position.y;

        EngineHost.StepSeconds(0.5f);

        // 0.75 units in 0.5 s is a fall of 1.5 units per second, checked to two decimals.
        Assert.Equal(y - 0.75f, rock.transform.position.y, 2);
    }

    [Fact]
    public void ShipFollowsTheDrag()
    {
        Start(1);
        // Ten frames for the player controller to be ready.
        EngineHost.Step(10);
        Transform ship = PlayerController.Instance.transform;

        // The finger moves 150 pixels right and 150 up between the two frames.
        EngineHost.SetTouches(new Touch { position = new Vector2(540, 400), phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.SetTouches(new Touch { position = new Vector2(690, 550), phase = TouchPhase.Moved });
        EngineHost.Step();

        Assert.Equal(1f, ship.position.x, 3);
        Assert.Equal(-3.5f, ship.position.y, 3);
    }

    [Fact]
    public void BulletsKillAnEnemyAndARock()
    {
        Start(1);
        var seen = new HashSet<Component>();
        var killed = new List<Component>();

        Assert.True(PlayUntil(() =>
        {
            // Objects are remembered once seen, because a killed one may no longer be found by the
            // time it is checked.
            seen.UnionWith(UnityEngine.Object.FindObjectsOfType<Enemy>());
            seen.UnionWith(UnityEngine.Object.FindObjectsOfType<Stone>());
            // Killed means inactive with hp at or below zero, so objects deactivated for any other
            // reason are not counted.
            killed.AddRange(seen.Where(c => !c.gameObject.activeSelf && (c is Enemy ? ((Enemy)c).hp : ((Stone)c).hp) <= 0));
            // Killed objects leave the seen set, so none is added twice.
            seen.ExceptWith(killed);
            return killed.OfType<Enemy>().Any() && killed.OfType<Stone>().Any();
        }, 30));
        Assert.True(Singleton<Score>.Instance.score >= 100);
        Assert.Empty(EngineHost.Exceptions); // the enemies' death explosions are counted impact effects
    }

    [Fact]
    public void RockKilledByBulletsAddsItsPoints()
    {
        Start(1);
        // Rocks come in wave 2; the score at that point is the baseline.
        Assert.True(PlayUntil(() => Levels.GetWave() == 2, 30));
        int score = Singleton<Score>.Instance.score;
        var seen = new HashSet<Stone>();
        Stone rock = null;

        Assert.True(PlayUntil(() =>
        {
            seen.UnionWith(UnityEngine.Object.FindObjectsOfType<Stone>());
            // Remembering every rock seen catches one whose hp reached zero after it was
            // deactivated.
            return (rock = seen.FirstOrDefault(s => s.hp <= 0)) != null;
        }, 30));

        Assert.Equal(50, rock.pointForDie);
        // The exact sum shows that only the rock's 50 points were added between baseline and kill.
        Assert.Equal(score + rock.pointForDie, Singleton<Score>.Instance.score);
    }

    // A start of the game on the saved data (the statics at their start values): the boot scene's language loader, then its loading bar into "Level".
    static void Boot()
    {
        // The player is loaded from saved data, as a fresh start does.
        Global.player = Data.Instance.LoadData();
        GameManager.levelScene = GameManager.backupLevelScene = 1;
        LevelScene.Register();
        GameObject boot = new GameObject("Boot");
        // The boot object is inactive until all components and the itemManager link are set, so
        // Unity runs their Awake with references in place.
        boot.SetActive(false);
        boot.AddComponent<UnityEngine.UI.Image>();
        boot.AddComponent<LoadingController>();
        ItemManager items = boot.AddComponent<ItemManager>();
        items.enabled = false;
        boot.AddComponent<Localization.StartupLanguageLoader>().itemManager = items;
        boot.SetActive(true);
        frame = 0;
    }

    [Fact]
    public void FirstStartPlaysTheTutorialWhoseWinGoesOnToLevelOne()
    {
        EngineHost.Reset();
        // The tutorial reuses level 1's first wave and its third wave as the boss.
        EngineHost.RegisterResource("LevelTutorial", LevelScene.LevelPrefab(0, 2));
        EngineHost.RegisterResource("LevelTutorial-1", LevelScene.WavePrefab("Level1-1"));
        EngineHost.RegisterResource("DataBossCampaign/LevelBossTutorial", LevelScene.WavePrefab("Level1-3"));
        Boot();

        Assert.True(PlayUntil(() => UnityEngine.Object.FindObjectsOfType<Enemy>().Length == 4, 6, false));
        // Level 0 is the tutorial.
        Assert.Equal(0, Levels.level);
        Assert.Equal(1, Levels.GetWave());

        Assert.True(PlayUntil(() => GameManager.Instance.VictoryPopup.activeSelf, 90));
        // Pressing Next on the victory popup moves on to level 1.
        GameManager.Instance.VictoryPopup.GetComponent<UIVictoryManager>().OnNextClick();
        EngineHost.Step(5);
        Assert.Equal(1, Levels.level);
        Assert.False(ItemManager.powerUp || ItemManager.superPower); // the tutorial's gifts end with it
        Assert.Equal(1, PlayerPrefs.GetInt("firstTutorialPass"));
        // The saved data now records level 1, which the restart below relies on.
        Assert.Equal(1, Data.Instance.LoadData().level);

        // A restart followed by Boot reads that saved progress and must open level 1, not the
        // tutorial.
        EngineHost.Restart();
        Boot();
        Assert.True(PlayUntil(() => Levels != null, 1, false));
        Assert.Equal(1, Levels.level);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BossWorldRunOutOfTimeShowsTheDefeatPopup()
    {
        EngineHost.Reset();
        EngineHost.RegisterScene("BossWorldLoopy", () =>
        {
            LevelScene.Build();
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            gm.isCampaign = false;
            gm.isBossWorld = true;
        });
        UnityEngine.SceneManagement.SceneManager.LoadScene("BossWorldLoopy");
        // 610 s at 0.25 s per frame is 2440 frames at most.
        EngineHost.FrameTime = Time.fixedDeltaTime = 0.25f; // coarse frames: the ten minutes pass in fewer steps

        // The bonus timer reaches 600 while the session is still playing.
        Assert.True(PlayUntil(() => GameManager.Instance.timeController.timebonus == 600, 610, false));
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        EngineHost.StepSeconds(3f); // the ship flies off, then the session ends
        // The time is read after the first three seconds and must be unchanged three seconds
        // later, so the timer stops once the game is over.
        int time = GameManager.Instance.timeController.timebonus;
        EngineHost.StepSeconds(3f);

        Assert.Equal(GameManager.State.GameOver, GameManager.state);
        Assert.True(GameManager.Instance.DefeatPopup.activeSelf);
        Assert.False(GameManager.Instance.VictoryPopup.activeSelf);
        Assert.Equal(time, GameManager.Instance.timeController.timebonus);
    }

    [Fact]
    public void TwoDronePickupsTakeBothSides()
    {
        Start(1);
        PlayerPrefs.SetInt("MiniShip1", 1); // owned drones, as the shop saves them
        PlayerPrefs.SetInt("MiniShip2", 1);
        Player ship = Player.Instance;
        ship.miniShip = new GameObject[2];
        Transform[] points = new Transform[4]; // the ship's drone points: inner and outer left, inner and outer right
        // Inner points at x = ±1, outer at x = ±1.6.
        float[] xs = { -1f, -1.6f, 1f, 1.6f };
        for (int i = 0; i < 4; i++)
        {
            points[i] = new GameObject("MiniPoint" + i).transform;
            points[i].SetParent(ship.transform, false);
            points[i].localPosition = new Vector3(xs[i], 0f, 0f);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject drone = new GameObject("MiniShip" + (i + 1));
            drone.transform.SetParent(ship.transform, false);
            // Drones start inactive; a pickup turns one on.
            drone.SetActive(false);
            MiniShipController mini = drone.AddComponent<MiniShipController>();
            mini.typeMiniShip = i + 1;
            mini.playerTrans = ship.transform;
            mini.imgTimeLife = drone.AddComponent<UnityEngine.UI.Image>();
            mini.targetLeft1 = points[0];
            mini.targetLeft2 = points[1];
            mini.targetRight1 = points[2];
            mini.targetRight2 = points[3];
            ship.miniShip[i] = drone;
        }
        DronePickupPool();
        EngineHost.Step(10);

        PoolUtils.Spawn<BonusMiniController>("BonusMini", ship.transform.position, Quaternion.identity).SetType(0);
        EngineHost.Step(2);
        // Alone on the left, the drone crosses to the inner right point when the finger takes the ship to the left edge.
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(540f, 400f), phase = TouchPhase.Began });
        EngineHost.Step();
        // The finger moves 450 pixels left and is held for 60 frames.
        EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(90f, 400f), phase = TouchPhase.Moved });
        EngineHost.Step(60);
        // An empty touch list lifts the finger.
        EngineHost.SetTouches();
        Assert.True(ship.transform.position.x < -2.5f);
        // points[2] is the inner right point at x = +1.
        Assert.True(Vector3.Distance(points[2].position, ship.miniShip[0].transform.position) < 0.05f);

        PoolUtils.Spawn<BonusMiniController>("BonusMini", ship.transform.position, Quaternion.identity).SetType(1);
        EngineHost.Step(2);

        Assert.All(ship.miniShip, d => Assert.True(d.activeSelf));
        // Both drones are active and ordered 1 and 2 in array order.
        Assert.Equal(new[] { 1, 2 }, ship.miniShip.Select(d => d.GetComponent<MiniShipController>().posOrder));
    }

    [Fact]
    public void PickupRaisesThePower()
    {
        Start(1);
        EngineHost.Step(10);
        PlayerController ship = PlayerController.Instance;
        int level = ship.levelBull;

        // The pickup is spawned two units above the ship.
        PoolUtils.Spawn<BonusController>("Bonus", ship.transform.position + Vector3.up * 2, Quaternion.identity).SetType(BonusController.BULLET_ITEM_INDEX);
        EngineHost.StepSeconds(1.5f);

        Assert.Equal(level + 1, ship.levelBull);
        // The text shows levelBull plus one: from 0, the level becomes 1 and the text "2".
        Assert.Equal((level + 2).ToString(), PowerController.Instance.txtPower.text);
    }

    [Fact]
    public void ShipHitByAnEnemyBulletShowsTheDefeatPopup()
    {
        // Level 2 has enemy bullets that can hit the ship.
        Start(2);

        Assert.True(PlayUntil(() => GameManager.state == GameManager.State.GameOver, 60));
        // One more frame lets the popup appear.
        EngineHost.Step();

        Assert.False(Player.Instance.gameObject.activeSelf);
        Assert.True(GameManager.Instance.DefeatPopup.activeSelf);
        Assert.False(GameManager.Instance.VictoryPopup.activeSelf);
    }

    [Fact]
    public void ClearingTheLastWaveShowsTheVictoryPopup()
    {
        Start(1);

        // The exit slide takes the ship down 100 units, once.
        Assert.True(PlayUntil(() => GameManager.Instance.countMove == 3, 90));
        // The height is read when countMove reaches 3.
        float y = PlayerController.Instance.transform.localPosition.y;
        Assert.True(PlayUntil(() => GameManager.Instance.countMove == 4, 2));
        Assert.Equal(y - 100f, PlayerController.Instance.transform.localPosition.y, 1);
        Assert.True(PlayUntil(() => GameManager.state == GameManager.State.Win, 90));
        // One frame for the popup to show.
        EngineHost.Step();

        Assert.True(GameManager.Instance.VictoryPopup.activeSelf);
        Assert.False(GameManager.Instance.DefeatPopup.activeSelf);
        // Winning moves levelScene on to the next level, 2.
        Assert.Equal(2, GameManager.levelScene);
        // The gold text shows the session score.
        Assert.Equal(GameManager.Instance.score.ToString(), GameManager.Instance.VictoryPopup.GetComponent<UIVictoryManager>().txtGold.text);
    }

    // The drone pickup the pool hands out, as its prefab carries it.
    static void DronePickupPool()
    {
        GameObject pickup = EngineHost.CreatePrefab("BonusMini");
        pickup.AddComponent<SpriteRenderer>();
        pickup.AddComponent<CircleCollider2D>().isTrigger = true;
        // An empty sprite array of length five is enough for the controller.
        pickup.AddComponent<BonusMiniController>().sprites = new Sprite[5];
        // The pickup pool goes into the SpawnPool that the loaded scene created.
        UnityEngine.Object.FindObjectOfType<PathologicalGames.SpawnPool>().CreatePrefabPool(new PathologicalGames.PrefabPool(pickup.transform));
    }

    // A wave prefab of four enemies in a row at the top of the screen.
    static GameObject FourEnemies(string name)
    {
        GameObject wave = EngineHost.CreatePrefab(name);
        for (int i = 0; i < 4; i++)
        {
            GameObject go = BossJobsTests.Child("Enemy" + i, wave.transform);
            // Enemies at x = -1.5, -0.5, 0.5 and 1.5, three units up, each with 3 hp.
            go.transform.localPosition = new Vector3(-1.5f + i, 3f, 0f);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<CircleCollider2D>();
            LevelScene.Enemyish(go, 0.6f);
            go.AddComponent<Enemy>().hp = 3f;
        }
        return wave;
    }

    [Fact]
    public void EnemiesShotDownDropCrystalsInTheCampaignAndAnEarlyBossCampaignLevel()
    {
        // Campaign level 2 at difficulty 0 counts its crystals under "CrystalDrop12".
        EngineHost.Reset();
        // A fixed seed of 4 makes the drop rolls repeat.
        UnityEngine.Random.InitState(4);
        Load(2, FourEnemies("Level2-1"));
        Assert.True(PlayUntil(() => PlayerPrefs.GetInt("CrystalDrop12", 0) > 0, 20));

        // So does boss campaign level 2 at boss difficulty 1.
        EngineHost.Reset();
        UnityEngine.Random.InitState(4);
        EngineHost.RegisterResource("DataBossCampaign/LevelBoss2-1", FourEnemies("LevelBoss2-1"));
        EngineHost.RegisterScene("BossCampaign", () =>
        {
            LevelScene.Build();
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            gm.isCampaign = false;
            gm.bossCampaign = true;
        });
        // The statics are set before LoadScene so they hold when the scene builds.
        GameManager.levelScene = 2;
        GameManager.difficultLevelBoss = 1;
        SceneManager.LoadScene("BossCampaign");
        // The counter is zeroed by hand because Load is not used here.
        frame = 0;
        Assert.True(PlayUntil(() => PlayerPrefs.GetInt("CrystalDrop12", 0) > 0, 20));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void VipCrystalCapsStayOneAboveTheirBaseHoweverManySessionsStart()
    {
        // A copy of the shipped caps serves for both the comparison and the restore.
        int[] shipped = (int[])SyncDataUtil.maxValueCr.Clone();
        ItemManager.vip = 3;
        try
        {
            Start(1);
            EngineHost.Step();
            // Two sessions with VIP 3 must leave each cap exactly one above the shipped value, not
            // two.
            Start(1);
            EngineHost.Step();
            Assert.Equal(shipped.Select(cap => cap + 1), SyncDataUtil.maxValueCr);
        }
        finally
        {
            ItemManager.vip = 0;
            // The values are copied back into the same array, so other code holding it sees the
            // restored caps.
            shipped.CopyTo(SyncDataUtil.maxValueCr, 0);
        }
    }

    [Fact]
    public void EventLevelBelowFortyEndsWithItsDifficultyTwoBoss()
    {
        EngineHost.Reset();
        LevelScene.Register();
        GameObject level = LevelScene.LevelPrefab(12, 1);
        LevelManager levels = level.GetComponent<LevelManager>();
        levels.isEvent = true;
        levels.levelEvent = new[] { "12" };
        EngineHost.RegisterResource("DataEvent/Level12", level);
        // Both boss resources exist, so the check shows which one the level picks.
        foreach (string boss in new[] { "LevelBoss12-2", "LevelBoss12-3" })
        {
            EngineHost.RegisterResource("DataBossCampaign/" + boss, EngineHost.CreatePrefab(boss));
        }
        EngineHost.RegisterScene("Event", () =>
        {
            LevelScene.Build();
            UnityEngine.Object.FindObjectOfType<GameManager>().isEvent = true;
        });
        // The level number is set before the Event scene loads.
        GameManager.levelScene = 12;
        SceneManager.LoadScene("Event");
        EngineHost.Step(2);

        // The boss wave waits hidden for its title.
        string[] loaded = UnityEngine.Object.FindObjectsOfType<Transform>(true).Select(t => t.name).ToArray();
        // FindObjectsOfType(true) includes inactive objects, which the hidden boss wave needs;
        // "(Clone)" is the suffix Unity gives instantiated copies.
        Assert.Contains("LevelBoss12-2(Clone)", loaded);
        Assert.DoesNotContain("LevelBoss12-3(Clone)", loaded);
        // The boss title reports type 3.
        Assert.Equal(3, NameBossView.Instance.typeBossNow);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LaserDronePickupFiresOneFullLaserAtATime()
    {
        Start(1);
        PlayerPrefs.SetInt("MiniShip4", 1); // the only drone owned
        Player ship = Player.Instance;
        // Four slots, so index 3 is drone 4.
        ship.miniShip = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            ship.miniShip[i] = new GameObject("MiniShip" + (i + 1));
            ship.miniShip[i].transform.SetParent(ship.transform, false);
            ship.miniShip[i].SetActive(false);
        }
        MiniShipController mini = ship.miniShip[3].AddComponent<MiniShipController>();
        mini.typeMiniShip = 4;
        mini.playerTrans = ship.transform;
        mini.imgTimeLife = mini.gameObject.AddComponent<UnityEngine.UI.Image>();
        // Every target is the ship itself, so the drone's position plays no part here.
        mini.targetLeft1 = mini.targetLeft2 = mini.targetRight1 = mini.targetRight2 = ship.transform;
        mini.laserObj = new GameObject("Laser");
        mini.laserObj.transform.SetParent(mini.transform, false);
        // The laser starts off, and its switching on and off is what is measured.
        mini.laserObj.SetActive(false);
        mini.bulletLaser = mini.laserObj.AddComponent<LineRenderer>();
        DronePickupPool();
        EngineHost.Step(10);

        PoolUtils.Spawn<BonusMiniController>("BonusMini", ship.transform.position, Quaternion.identity).SetType(0);
        // Each laser the drone turns on stays on for its full 2.5 s before the next one.
        List<float> beams = new List<float>();
        float since = 0f;
        // 720 frames; two full beams must fit within them.
        for (int f = 0; f < 12 * 60; f++)
        {
            bool was = mini.laserObj.activeSelf;
            EngineHost.Step();
            // Time grows by a frame while the laser was on at the start of the frame and resets
            // otherwise, so a value is recorded each time the laser turns off.
            since = was ? since + EngineHost.FrameTime : 0f;
            if (was && !mini.laserObj.activeSelf)
            {
                beams.Add(since);
            }
        }
        Assert.True(mini.gameObject.activeSelf);
        Assert.Equal(2, beams.Count);
        // Each beam lasted about 2.5 s, within 0.1 s either way.
        Assert.All(beams, b => Assert.InRange(b, 2.4f, 2.6f));
        Assert.Empty(EngineHost.Exceptions);
    }
}
