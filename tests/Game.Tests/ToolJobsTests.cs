/*
 * Exercises standalone helpers: profanity masking and checking, debug hotkeys with a frame-rate
 * cap, wave-authoring scripts whose output files the spawners read back, asset-bundle index lookup
 * by level and boss, a pooled effect that releases itself, a circle-cast laser and a ping-pong
 * position tween. Each test resets the engine host and drives components by stepping frames or
 * seconds or by pressing simulated keys. The authoring test writes real files under the data
 * folder's Resources and deletes them in finally, whatever the outcome.
 */
using System.IO;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class ToolJobsTests
{
    [Fact]
    public void ProfanityFilterMasksWholeListedWordsOnly()
    {
        EngineHost.Reset();

        // Each listed word becomes four asterisks whatever its length; "bastard", at seven
        // letters, still becomes "****". Only whole words are matched, so the ordinary words in
        // the next line pass through unchanged.
        Assert.Equal("you **** and a ****", MGProfanityFilter.Parse("you bastard and a crap"));
        Assert.Equal("classic assessment", MGProfanityFilter.Parse("classic assessment"));
        // Check gives false when a listed word appears and true otherwise, and matching ignores
        // case, as the capitalised inputs show.
        Assert.False(MGProfanityFilter.Check("what the fuck"));
        Assert.True(MGProfanityFilter.Check("Captain Nova"));
        Assert.Equal("you ****", MGProfanityFilter.Parse("you Bastard"));
        Assert.False(MGProfanityFilter.Check("WHAT THE FUCK"));
    }

    [Fact]
    public void DebugHotkeysToggleSlowMotionAndFrameLimitApplies()
    {
        EngineHost.Reset();
        GameObject dev = new GameObject("Dev");
        dev.SetActive(false);
        dev.AddComponent<MGDebugHotkeyLite>();
        dev.AddComponent<MGFrameRateLimit>().frameRate = 30;
        dev.SetActive(true);
        Assert.Equal(30, Application.targetFrameRate);
        // vSyncCount is set to 0 because, while vsync is on, Unity ignores targetFrameRate.
        Assert.Equal(0, QualitySettings.vSyncCount);

        // F2 acts only on a fresh press: holding it for a second frame keeps the 0.05 time scale,
        // and only a release and a new press restore 1.
        EngineHost.SetKey(KeyCode.F2, true);
        EngineHost.Step();
        Assert.Equal(0.05f, Time.timeScale);
        EngineHost.Step();
        Assert.Equal(0.05f, Time.timeScale);
        EngineHost.SetKey(KeyCode.F2, false);
        EngineHost.Step();
        EngineHost.SetKey(KeyCode.F2, true);
        EngineHost.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WaveAuthoringWritesFilesTheSpawnersRead()
    {
        EngineHost.Reset();
        // The files go where SpawnEnemy and SpawnRock load them by name, and the finally block
        // removes them.
        string chickenFile = Path.Combine(Application.dataPath, "Resources", "DataEnemy", "TestAuthoredChicken.txt");
        string rockFile = Path.Combine(Application.dataPath, "Resources", "DataRockWave", "TestAuthoredRock.txt");
        try
        {
            GameObject wave = new GameObject("TestAuthoredChicken");
            wave.AddComponent<CreateDataChicken>();
            GameObject child = new GameObject("Chicken");
            // The enemy child is inactive, yet its fields still reach the file, so the authoring
            // script reads inactive children.
            child.SetActive(false);
            child.transform.SetParent(wave.transform);
            Enemy enemy = child.AddComponent<Enemy>();
            enemy.hp = 30;
            enemy.pointForDie = 150;
            enemy.percentBonus = 20;
            enemy.isShield = true;
            enemy.delayTimeShield = 3.5f;
            enemy.typeEnemy = 2;

            // Pressing Space and releasing it writes one entry, carrying Hp 30, point 150 and
            // timeDelayShield 3.5.
            EngineHost.SetKey(KeyCode.Space, true);
            EngineHost.Step();
            EngineHost.SetKey(KeyCode.Space, false);
            EngineHost.Step();

            LitJson.JsonData chickens = SpawnEnemy.loadData("TestAuthoredChicken");
            Assert.Equal(1, chickens.Count);
            Assert.Equal(30, int.Parse(chickens[0]["Hp"].ToString()));
            Assert.Equal(150, int.Parse(chickens[0]["point"].ToString()));
            Assert.Equal(3.5f, float.Parse(chickens[0]["timeDelayShield"].ToString(), System.Globalization.CultureInfo.InvariantCulture));

            GameObject rocks = new GameObject("TestAuthoredRock");
            rocks.SetActive(false);
            rocks.AddComponent<CreateDataRock>();
            GameObject rockObj = new GameObject("Rock");
            rockObj.SetActive(false);
            rockObj.transform.SetParent(rocks.transform);
            rockObj.transform.localPosition = new Vector3(1.5f, 12f, 0f);
            Stone stone = rockObj.AddComponent<Stone>();
            stone.hp = 40;
            stone.speed = 2;
            stone.pointForDie = 80;
            stone.percentBonus = 10;
            // The rock authoring object writes its file once it is activated and stepped, with no
            // key press needed.
            rocks.SetActive(true);
            EngineHost.Step();

            LitJson.JsonData data = SpawnRock.loadData("TestAuthoredRock");
            Assert.NotNull(data);
            // x comes from the rock's local x of 1.5.
            Assert.Equal(1.5f, float.Parse(data[0]["x"].ToString(), System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(2f, float.Parse(data[0]["delayTime"].ToString(), System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(80, int.Parse(data[0]["point"].ToString()));
            Assert.Empty(EngineHost.Exceptions);
        }
        finally
        {
            File.Delete(chickenFile);
            File.Delete(rockFile);
        }
    }

    [Fact]
    public void AssetBundlePacksArePickedByLevelAndBoss()
    {
        EngineHost.Reset();
        // With no MGLoadBundle present yet, DownloadByLevel returns false.
        Assert.False(MGLoadBundle.DownloadByLevel(100));

        new GameObject("Bundles").AddComponent<MGLoadBundle>();
        // Level 80 maps to no bundle (-1), level 81 to bundle 0 and level 130 to bundle 1; boss 19
        // maps to none and boss 35 to bundle 1.
        Assert.Equal(-1, MGLoadBundle.GetBundleIndexByLevel(80));
        Assert.Equal(0, MGLoadBundle.GetBundleIndexByLevel(81));
        Assert.Equal(1, MGLoadBundle.GetBundleIndexByLevel(130));
        Assert.Equal(-1, MGLoadBundle.GetBundleIndexByBoss(19));
        Assert.Equal(1, MGLoadBundle.GetBundleIndexByBoss(35));
        Assert.False(MGLoadBundle.DownloadByBoss(5));
    }

    [Fact]
    public void PooledEffectReleasesItselfAfterItsTimeEachSpawn()
    {
        EngineHost.Reset();
        GameObject prefab = EngineHost.CreatePrefab("Explosion");
        prefab.AddComponent<EffectRelease>().time = 0.5f;
        SpawnPool pool = new GameObject("Pool").AddComponent<SpawnPool>();
        pool.CreatePrefabPool(new PrefabPool(prefab.transform));

        Transform fx = PoolUtils.Spawn("Explosion", Vector3.zero, Quaternion.identity);
        // With a 0.5 s lifetime, the effect is still active at 0.3 s and inactive at 0.6 s.
        EngineHost.StepSeconds(0.3f);
        Assert.True(fx.gameObject.activeSelf);
        EngineHost.StepSeconds(0.3f);
        Assert.False(fx.gameObject.activeSelf);

        // The respawn returns the same pooled instance, and its timer starts over, so it is
        // released again after another 0.6 s.
        Transform again = PoolUtils.Spawn("Explosion", Vector3.one, Quaternion.identity);
        Assert.Same(fx, again);
        EngineHost.StepSeconds(0.6f);
        Assert.False(again.gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CircleCastLaserCastsAtItsTargetEveryFrame()
    {
        EngineHost.Reset();
        MGCircleCastLaser laser = new GameObject("Laser").AddComponent<MGCircleCastLaser>();
        laser.targetLayers = LayerMask.GetMask("Default");
        new GameObject("Target").AddComponent<CircleCollider2D>().transform.position = new Vector3(0f, 5f, 0f);

        // This test only checks for errors: two frames of casting toward a collider 5 units up
        // must throw nothing.
        EngineHost.Step(2);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TweenPositionPingPongsFromItsStartAndReplaysOnEnable()
    {
        EngineHost.Reset();
        GameObject go = new GameObject("Mover");
        go.SetActive(false);
        go.transform.localPosition = new Vector3(1f, 0f, 0f);
        MGTweenPosition tween = go.AddComponent<MGTweenPosition>();
        tween.playOnAwake = true;
        tween.isPingPong = true;
        tween.to = new Vector3(1f, 4f, 0f);
        tween.duration = 1f;
        go.SetActive(true);

        // The tween runs from local (1,0,0) to (1,4,0) in 1 s, so y is near 4 at 1 s; after 2.1 s
        // it rests exactly at the start, so one trip out and back ends the run.
        EngineHost.StepSeconds(1f);
        Assert.True(go.transform.localPosition.y > 3.8f);
        EngineHost.StepSeconds(1.1f);
        Assert.Equal(new Vector3(1f, 0f, 0f), go.transform.localPosition);

        go.transform.localPosition = new Vector3(1f, 3f, 0f);
        go.SetActive(false);
        // Re-enabling after a move to y=3 puts the object back at (1,0,0), so the start point is
        // not re-read from the current position.
        go.SetActive(true);
        Assert.Equal(new Vector3(1f, 0f, 0f), go.transform.localPosition);
        Assert.Empty(EngineHost.Exceptions);
    }
}
