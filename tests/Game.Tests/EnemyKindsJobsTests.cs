/*
 * Builds each special enemy by hand in a fresh world and plays it: the stone mini boss, boss guns
 * that switch at half health, and the meteorite that breaks into pieces. It also covers the eye's
 * portals and drones, the mama wave, the egg's bat, the growing bullet, the mouth's pooled mini
 * and the mine trap. Placed puts one enemy at (0, 3) in a Level2-1 wave prefab, which
 * LevelJobsTests.Load plays as level 2. Gun adds a shot controller that fires every half second,
 * and FiresAtTheShip checks that those bullets close in on the ship. Pool and MinePool register
 * prefabs so the code can spawn them by name.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class EnemyKindsJobsTests
{
    /// <summary>
    /// Each prefab gets its own PrefabPool, and Spawn calls reach it by the prefab's name.
    /// </summary>
    static SpawnPool Pool(params GameObject[] prefabs)
    {
        SpawnPool pool = new GameObject("Pool").AddComponent<SpawnPool>();
        foreach (GameObject prefab in prefabs)
        {
            pool.CreatePrefabPool(new PrefabPool(prefab.transform));
        }
        return pool;
    }

    /// <summary>
    /// At campaign difficulty 2, hp 100 becomes 150 after the first step. After 1.1 s the attack
    /// flag is up, and 1.2 s later four stones are out, two of them left of x 0.
    /// </summary>
    [Fact]
    public void StoneMiniBossGetsCampaignHpAndThrowsFourStonesPerAttack()
    {
        EngineHost.Reset();
        BossJobsTests.BossScene();
        GameManager.difficultLevelCampaign = 2;
        // Only the name is given; this object has no components.
        new GameObject("Character");
        GameObject stonePrefab = EngineHost.CreatePrefab("StoneBullet");
        stonePrefab.AddComponent<StoneBullet>().mTrans = stonePrefab.transform;
        Pool(stonePrefab);
        var mini = new GameObject("MiniBossStone");
        mini.SetActive(false);
        mini.transform.position = new Vector3(0, 3, 0);
        Enemy enemy = mini.AddComponent<Enemy>();
        enemy.hp = 100;
        MiniBossStone stone = mini.AddComponent<MiniBossStone>();
        stone.anim = mini.AddComponent<Animator>();
        stone.posMini = mini.transform;
        stone.cooldownAtt = 1f;
        mini.SetActive(true);
        EngineHost.Step();

        Assert.Equal(150f, enemy.hp);
        EngineHost.StepSeconds(1.1f);
        Assert.True(stone.anim.GetBool("isAttack"));
        EngineHost.StepSeconds(1.2f);
        StoneBullet[] stones = Object.FindObjectsOfType<StoneBullet>();
        Assert.Equal(4, stones.Length);
        Assert.Equal(2, stones.Count(s => s.transform.position.x < 0));
        // The value is put back to 0 because it is static and would otherwise carry into later
        // tests.
        GameManager.difficultLevelCampaign = 0;
        Assert.Empty(EngineHost.Exceptions);
    }

    // A fresh world and a wave prefab holding one enemy at (0, 3): shootable, destroyed when it dies.
    static Enemy Placed(string name, float hp)
    {
        EngineHost.Reset();
        GameObject go = BossJobsTests.Child(name, EngineHost.CreatePrefab("Level2-1").transform);
        go.transform.localPosition = new Vector3(0, 3, 0);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<CircleCollider2D>();
        LevelScene.Enemyish(go, 0.6f);
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.hp = hp;
        enemy.maxHp = hp;
        enemy.enemyOld = true;
        return enemy;
    }

    // A gun as a prefab has it: a shot controller that fires its shot every half second; the bullets carry the gun's name.
    static GameObject Gun<T>(string name, Transform parent, bool active) where T : UbhBaseShot_OLD
    {
        GameObject go = BossJobsTests.Child(name, parent, active);
        T shot = go.AddComponent<T>();
        // Bullets are named after the gun, for example Gun100Bullet, so Bullets can find a gun's
        // shots by prefix.
        shot._BulletPrefab = EngineHost.CreatePrefab(name + "Bullet");
        shot._BulletNum = 4;
        shot._BulletSpeed = 3f;
        go.AddComponent<UbhShotCtrl_OLD>()._ShotList.Add(new UbhShotCtrl_OLD.ShotInfo { _ShotObj = shot, _AfterDelay = 0.5f });
        return go;
    }

    /// <summary>
    /// Matching is by prefix, so "Circle" gathers the bullets of all three circle guns. "Gun50" and
    /// "Gun100" do not share a prefix.
    /// </summary>
    static UbhBullet[] Bullets(string gun)
    {
        return Object.FindObjectsOfType<UbhBullet>().Where(b => b.name.StartsWith(gun)).ToArray();
    }

    // Plays until the gun's first bullets fly, then sees some of them come half a unit nearer to the ship in a quarter second.
    static void FiresAtTheShip(string gun, float seconds)
    {
        Assert.True(LevelJobsTests.PlayUntil(() => Bullets(gun).Length > 0, seconds));
        Transform ship = PlayerController.Instance.transform;
        UbhBullet[] bullets = Bullets(gun);
        // The distances are stored in the same order as bullets, and IndexOf finds each bullet's
        // own earlier distance. Because the array is captured once, bullets fired during the
        // quarter second are not compared.
        float[] before = bullets.Select(b => Vector3.Distance(b.transform.position, ship.position)).ToArray();
        EngineHost.StepSeconds(0.25f);
        Assert.Contains(bullets, b => Vector3.Distance(b.transform.position, ship.position) < before[System.Array.IndexOf(bullets, b)] - 0.5f);
    }

    /// <summary>
    /// Gun100 fires first while Gun50 stays quiet. Played on for up to 30 s, Gun50 fires once the
    /// 60 hp boss is down to 30 or less, and in the next half second no Gun100 bullets are added.
    /// </summary>
    [Fact]
    public void BossGunsFireAtTheShipAndTheHalfHealthSetTakesOver()
    {
        Enemy boss = Placed("Boss", 60f);
        boss.boss = true;
        ctrl_gun guns = boss.gameObject.AddComponent<ctrl_gun>();
        guns.currentBoss = boss;
        guns.Gun100 = new[] { Gun<UbhHomingShot>("Gun100", boss.transform, true) };
        guns.Gun50 = new[] { Gun<UbhHomingShot>("Gun50", boss.transform, true) };
        LevelJobsTests.Load(2, boss.transform.parent.gameObject);

        FiresAtTheShip("Gun100", 6);
        Assert.Empty(Bullets("Gun50"));
        FiresAtTheShip("Gun50", 30);
        // boss belongs to the prefab, so the copy being played is found again in the scene.
        Assert.InRange(Object.FindObjectOfType<ctrl_gun>().currentBoss.hp, 1f, 30f);
        int left = Bullets("Gun100").Length;
        EngineHost.StepSeconds(0.5f);
        Assert.True(Bullets("Gun100").Length <= left);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// The circles fire first while gun2 is off. By the time gun2 fires, three of the six pieces
    /// are gone and circle1 fires 8 bullets. After the burst below, five are gone and it fires 10.
    /// </summary>
    [Fact]
    public void MeteoriteFiresItsCirclesAndSwitchesOnItsSecondGunAtTheThirdPiece()
    {
        Enemy enemy = Placed("MiniBossMeteorite", 60f);
        enemy.boss = true;
        MiniBossMeteorite meteorite = enemy.gameObject.AddComponent<MiniBossMeteorite>();
        meteorite.enemy = enemy;
        meteorite.pieceMeteorite = Enumerable.Range(0, 6).Select(i => BossJobsTests.Child("Piece" + i, enemy.transform)).ToArray();
        meteorite.circle1 = Gun<UbhCircleShot_OLD>("Circle1", enemy.transform, true).GetComponent<UbhCircleShot_OLD>();
        meteorite.circle2 = Gun<UbhCircleShot_OLD>("Circle2", enemy.transform, true).GetComponent<UbhCircleShot_OLD>();
        meteorite.circle3 = Gun<UbhCircleShot_OLD>("Circle3", enemy.transform, true).GetComponent<UbhCircleShot_OLD>();
        meteorite.gun2 = Gun<UbhHomingShot>("Gun2", enemy.transform, false);
        LevelJobsTests.Load(2, enemy.transform.parent.gameObject);

        FiresAtTheShip("Circle", 6);
        Assert.Empty(Bullets("Gun2"));
        FiresAtTheShip("Gun2", 40);
        // The copy being played is looked up again, since meteorite was set up on the prefab.
        meteorite = Object.FindObjectOfType<MiniBossMeteorite>();
        Assert.Equal(3, meteorite.pieceMeteorite.Count(p => !p.activeSelf));
        Assert.Equal(8, meteorite.circle1._BulletNum);

        // A burst takes hp past the whole next band (10 hp each): the two pieces still break, one a second.
        meteorite.enemy.TakeDame((int)meteorite.enemy.hp - 9);
        EngineHost.StepSeconds(2.1f);
        Assert.True(meteorite.enemy.hp > 0);
        Assert.Equal(5, meteorite.pieceMeteorite.Count(p => !p.activeSelf));
        Assert.Equal(10, meteorite.circle1._BulletNum);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// 10000 hp keeps the eye alive throughout. Two portals open at different spots 1.9 to 2.9
    /// units from it, and 17 s later two drones exist, parented under the played copy of the wave.
    /// </summary>
    [Fact]
    public void EyeOpensTwoPortalsThenSendsItsDrones()
    {
        Enemy eye = Placed("HeroEnemyEyeFire", 10000f);
        eye.gameObject.AddComponent<HeroEnemyEyeFire>().numDrone = 2;
        LevelJobsTests.Load(2, eye.transform.parent.gameObject);
        // The portal and drone pools are added after Load, into the pool that Load set up.
        foreach (string name in new[] { "BulletPortal", "HeroEnemyEyeFireMini" })
        {
            PoolUtils.Pool.CreatePrefabPool(new PrefabPool(EngineHost.CreatePrefab(name).transform));
        }

        Assert.True(LevelJobsTests.PlayUntil(() => ExpertItemSkillJobsTests.Spawned("BulletPortal").Count > 0, 6, false));
        Vector3 at = Object.FindObjectOfType<HeroEnemyEyeFire>().transform.position;
        List<Transform> portals = ExpertItemSkillJobsTests.Spawned("BulletPortal");
        Assert.Equal(2, portals.Count);
        Assert.NotEqual(portals[0].position, portals[1].position);
        Assert.All(portals, p => Assert.InRange(Vector3.Distance(p.position, at), 1.9f, 2.9f));
        EngineHost.StepSeconds(17f);
        Transform[] drones = Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("HeroEnemyEyeFireMini")).ToArray();
        Assert.Equal(2, drones.Length);
        Assert.All(drones, d => Assert.Equal("Level2-1(Clone)", d.parent.name));
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// The wave's SpawnEnemy plays Level1-1 alongside an 8 hp mama worth 500, whose 60 s cooldown
    /// keeps it from attacking. WaitWin is reached only when all are down, with a score of 4 × 100
    /// + 500 = 900.
    /// </summary>
    [Fact]
    public void WaveOfMamaAndDataEnemiesEndsOnlyAfterAllAreShotDown()
    {
        Enemy enemy = Placed("MiniBossMama", 8f);
        enemy.transform.parent.gameObject.AddComponent<SpawnEnemy>().nameData = "Level1-1";
        enemy.pointForDie = 500;
        MiniBossMama mama = enemy.gameObject.AddComponent<MiniBossMama>();
        mama.anim = enemy.gameObject.AddComponent<Animator>();
        mama.cooldownAtt = 60f;
        LevelJobsTests.Load(2, enemy.transform.parent.gameObject);

        Assert.True(LevelJobsTests.PlayUntil(() => GameManager.state == GameManager.State.WaitWin, 60));
        Assert.Equal(4 * 100 + 500, Singleton<Score>.Instance.score);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// The egg hatches one bat after 1 s from the pools of the ExtraPool/XP_EggBat resource.
    /// Shooting the bat spawns FxTrapExplose, scores only its 40 points and leaves no EggBat.
    /// </summary>
    [Fact]
    public void BatShotDownShowsItsOwnExplosion()
    {
        EngineHost.Reset();
        GameObject bat = EngineHost.CreatePrefab("EggBat");
        bat.AddComponent<SpriteRenderer>();
        bat.AddComponent<CircleCollider2D>();
        LevelScene.Enemyish(bat, 0.5f);
        Enemy batEnemy = bat.AddComponent<Enemy>();
        batEnemy.pointForDie = 40;
        bat.AddComponent<EggBat>().enemy = batEnemy;
        GameObject extra = EngineHost.CreatePrefab("XP_EggBat");
        MGExtraPool pools = extra.AddComponent<MGExtraPool>();
        foreach (GameObject prefab in new[] { bat, EngineHost.CreatePrefab("FxTrapExplose"), EngineHost.CreatePrefab("FxEnemyTele") })
        {
            pools.objsToPool.Add(new PrefabPool(prefab.transform));
        }
        EngineHost.RegisterResource("ExtraPool/XP_EggBat", extra);
        GameObject wave = EngineHost.CreatePrefab("Level2-1");
        GameObject egg = BossJobsTests.Child("HeroEnemyEgg", wave.transform);
        egg.transform.localPosition = new Vector3(0, 3, 0);
        egg.AddComponent<Enemy>().hp = 40f;
        HeroEnemyEgg hatcher = egg.AddComponent<HeroEnemyEgg>();
        hatcher.timeSpawn = 1f;
        hatcher.maxSpawn = 1;
        LevelJobsTests.Load(2, wave);

        Assert.True(LevelJobsTests.PlayUntil(() => ExpertItemSkillJobsTests.Spawned("FxTrapExplose").Count > 0, 8, false));
        Assert.Equal(40, Singleton<Score>.Instance.score);
        Assert.Empty(Object.FindObjectsOfType<EggBat>());
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// After 1 s at y 4, the bullet has grown from 0.5 to about 1. Moved to y 4.6, near the top
    /// edge at 5 of a size-5 orthographic camera, it is despawned within two steps. Spawned again,
    /// the pool hands back the same object at its original 0.5.
    /// </summary>
    [Fact]
    public void GrowingBulletGrowsAndIsDespawnedOffScreenThenStartsSmallAgain()
    {
        EngineHost.Reset();
        var cam = new GameObject("Main Camera").AddComponent<Camera>();
        cam.gameObject.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = 5f;
        GameObject prefab = EngineHost.CreatePrefab("EBullGrow");
        MGBulletGrow grow = prefab.AddComponent<MGBulletGrow>();
        grow.target = prefab.transform;
        grow.oriScale = Vector3.one * 0.5f;
        prefab.AddComponent<MGDespawnOffScreen>().offsetY = 0.5f;
        SpawnPool pool = Pool(prefab);

        Transform bullet = PoolUtils.Spawn("EBullGrow", new Vector3(0, 4, 0), Quaternion.identity);
        EngineHost.StepSeconds(1f);
        Assert.Equal(1f, bullet.localScale.x, 1);
        Assert.True(bullet.gameObject.activeSelf);

        bullet.position = new Vector3(0, 4.6f, 0);
        EngineHost.Step(2);
        Assert.False(pool.IsSpawned(bullet));
        Assert.False(bullet.gameObject.activeSelf);

        Transform again = PoolUtils.Spawn("EBullGrow", Vector3.zero, Quaternion.identity);
        Assert.Same(bullet, again);
        Assert.Equal(0.5f, again.localScale.x, 2);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// With one mini allowed, the mouth sends its mini within 4.5 s. Disabling the mouth for a step
    /// takes the mini back. Re-enabled, the mouth sends that same mini, whose ring grows past 1.2
    /// again within 3 s.
    /// </summary>
    [Fact]
    public void MouthMiniReusedFromThePoolPulsesItsRingAgain()
    {
        EngineHost.Reset();
        Random.InitState(7);
        GameObject miniPrefab = EngineHost.CreatePrefab("HeroEnemyMouthMini3");
        HeroEnemyMouthMini miniType = miniPrefab.AddComponent<HeroEnemyMouthMini>();
        miniType.typeMouth = 3;
        miniType.ringFx = BossJobsTests.Child("Ring", miniPrefab.transform).transform;
        miniType.enemyMove = miniPrefab.AddComponent<BossMoveRandom>();
        Pool(miniPrefab);
        GameObject mouthObject = new GameObject("HeroEnemyMouth");
        mouthObject.SetActive(false);
        HeroEnemyMouth mouth = mouthObject.AddComponent<HeroEnemyMouth>();
        mouth.typeMouth = 3;
        mouth.numMini = 1;
        mouth.maxMini = 1;
        mouth.posSpawn = mouthObject.transform;
        mouth.anim = mouthObject.AddComponent<Animator>();
        mouthObject.SetActive(true);
        EngineHost.StepSeconds(4.5f);
        HeroEnemyMouthMini first = Object.FindObjectOfType<HeroEnemyMouthMini>();
        Assert.NotNull(first);

        // The mouth goes and takes its mini back to the pool; back again, it sends the same mini.
        mouthObject.SetActive(false);
        EngineHost.Step();
        mouthObject.SetActive(true);
        EngineHost.StepSeconds(4.5f);
        Assert.Same(first, Object.FindObjectOfType<HeroEnemyMouthMini>());
        EngineHost.StepSeconds(3f);
        Assert.True(first.ringFx.localScale.x > 1.2f);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The mine trap's pool: mines (rising to y 8 in a second, despawned when they touch the floor) and their explosion.
    static SpawnPool MinePool()
    {
        GameObject mine = EngineHost.CreatePrefab("HeroMine");
        mine.tag = "HeroMine";
        // A kinematic Rigidbody2D lets the mine's collider raise trigger events against the circle
        // and floor without physics moving it.
        mine.AddComponent<Rigidbody2D>().isKinematic = true;
        mine.AddComponent<CircleCollider2D>().radius = 0.2f;
        mine.AddComponent<HeroMineCircle>();
        return Pool(mine, EngineHost.CreatePrefab("Explosion"));
    }

    /// <summary>
    /// Six mines, spawned 0.2 s apart at the origin, rise into the circle at y 2 (radius 1). Five
    /// of them break the five bars one by one, and the sixth arrives during the death and hits
    /// nothing. fxDie then shows, and a second later the parent is destroyed, which Unity's == null
    /// reports.
    /// </summary>
    [Fact]
    public void MinesBreakTheCircleBarByBarAndOneMoreDuringItsDeathHitsNothing()
    {
        EngineHost.Reset();
        MinePool();
        GameObject parent = new GameObject("CircleTrap");
        GameObject circleObject = BossJobsTests.Child("Circle", parent.transform);
        circleObject.transform.position = new Vector3(0f, 2f, 0f);
        CircleCollider2D col = circleObject.AddComponent<CircleCollider2D>();
        col.radius = 1f;
        col.isTrigger = true;
        HeroCircle circle = circleObject.AddComponent<HeroCircle>();
        circle.parentCircle = parent;
        circle.hpBar = Enumerable.Range(0, 5).Select(i => BossJobsTests.Child("Hp" + i, circleObject.transform)).ToArray();
        circle.laser = Enumerable.Range(0, 4).Select(i => BossJobsTests.Child("Laser" + i, circleObject.transform, false)).ToArray();
        circle.flash = BossJobsTests.Child("Flash", circleObject.transform, false);
        circle.flash2 = BossJobsTests.Child("Flash2", circleObject.transform, false);
        circle.fxDie = BossJobsTests.Child("FxDie", circleObject.transform, false);
        EngineHost.Step();

        for (int i = 0; i < 6; i++)
        {
            PoolUtils.Spawn("HeroMine", Vector3.zero, Quaternion.identity);
            EngineHost.StepSeconds(0.2f);
        }
        Assert.All(circle.hpBar, bar => Assert.False(bar.activeSelf));
        EngineHost.StepSeconds(0.5f);
        Assert.True(circle.fxDie.activeSelf);
        EngineHost.StepSeconds(1f);
        Assert.True(parent == null);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// The floor at y 1 catches the first mine within 0.3 s and despawns it. With the floor off,
    /// the same mine spawned again is still up at 0.9 s and gone by 1.1 s at y 8. It therefore
    /// rises its full second rather than what was left of the first.
    /// </summary>
    [Fact]
    public void MineReusedAfterTouchingTheFloorRisesItsFullSecond()
    {
        EngineHost.Reset();
        SpawnPool pool = MinePool();
        GameObject floor = new GameObject("Floor");
        floor.tag = "flore";
        floor.transform.position = new Vector3(0f, 1f, 0f);
        BoxCollider2D floorCol = floor.AddComponent<BoxCollider2D>();
        floorCol.size = new Vector2(4f, 0.5f);
        floorCol.isTrigger = true;
        Transform mine = PoolUtils.Spawn("HeroMine", Vector3.zero, Quaternion.identity);
        EngineHost.StepSeconds(0.3f);
        Assert.False(pool.IsSpawned(mine));

        floor.SetActive(false);
        Assert.Same(mine, PoolUtils.Spawn("HeroMine", Vector3.zero, Quaternion.identity));
        EngineHost.StepSeconds(0.9f);
        Assert.True(pool.IsSpawned(mine));
        EngineHost.StepSeconds(0.2f);
        Assert.False(pool.IsSpawned(mine));
        Assert.Equal(8f, mine.position.y, 2);
        Assert.Empty(EngineHost.Exceptions);
    }
}
