/*
 * Builds small scenes of boss skill components in the engine host, starts them by activating their
 * objects or calling their public entry points, steps simulated time, and asserts on the ship,
 * colliders, materials, particle colours and the lists the skills keep. Each test starts from
 * EngineHost.Reset, directly or through Level, so no objects or recorded exceptions carry over
 * between tests. Fixed Random seeds make spawn counts and choices repeat from run to run. Every
 * test ends by asserting that EngineHost recorded no exceptions, so a skill that throws inside a
 * frame fails the test even when its visible result looks right.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 25: boss skills started as the boss's clips start them (the object a clip enables, or the public method its event calls).
public class BossSkillJobsTests
{
    /// <summary>
    /// Delegates to the shared helper in BossJobsTests so both test classes build child objects the
    /// same way; active defaults to true.
    /// </summary>
    static GameObject Child(string name, Transform parent, bool active = true)
    {
        return BossJobsTests.Child(name, parent, active);
    }

    /// <summary>
    /// Adds a ParticleSystem on a fresh child of parent; this fills each effect slot a skill needs.
    /// </summary>
    static ParticleSystem Fx(string name, Transform parent)
    {
        return Child(name, parent).AddComponent<ParticleSystem>();
    }

    // The level scene gives the ship, the camera, the pool and the score that the skills reach.
    static void Level()
    {
        // Reset comes before the seed of 7, so level loading and the test that follows draw the
        // same random numbers on every run.
        EngineHost.Reset();
        Random.InitState(7);
        LevelScene.Register();
        LevelScene.Load(1);
        // One frame is stepped after loading so the scene's objects have run before the test
        // builds on them.
        EngineHost.Step();
    }

    static bool ShipAlive
    {
        // The ship counts as destroyed when its object is inactive, not when it is removed.
        get { return Player.Instance.gameObject.activeSelf; }
    }

    static Transform LightningBall()
    {
        // Made as a prefab so the matrix instantiates copies: three particle systems, a two-point
        // LineRenderer and a trigger CircleCollider2D, on an object tagged "Ebull".
        GameObject ball = EngineHost.CreatePrefab("LightningBall");
        ball.tag = "Ebull";
        MGBossLightningMatrix_Ball b = ball.AddComponent<MGBossLightningMatrix_Ball>();
        b.fxBall = Fx("Ball", ball.transform);
        b.fxExplosion = Fx("Explosion", ball.transform);
        b.fxFlicker = Fx("Flicker", ball.transform);
        b.lrDetonate = ball.AddComponent<LineRenderer>();
        b.lrDetonate.positionCount = 2;
        b.col = ball.AddComponent<CircleCollider2D>();
        b.col.isTrigger = true;
        return ball.transform;
    }

    [Fact]
    public void LightningMatrixLineDestroysTheShipItCrosses()
    {
        Level();
        Transform ball = LightningBall();

        // One 12-unit cell: the ball sits at (-6, -6), and the line to it from (6, -3) crosses the ship at (0, -4.5).
        GameObject go = Child("LightningMatrix", null, false);
        go.transform.position = new Vector3(6f, -3f, 0f);
        MGBossLightningMatrix matrix = BossJobsTests.Add<MGBossLightningMatrix>(go);
        // maxBalls of {1, 1} pins the ball count to exactly one.
        matrix.maxBalls = new[] { 1, 1 };
        matrix.nRows = 1;
        matrix.nCols = 1;
        matrix.cellWidth = 12f;
        matrix.targetLayerMask = LayerMask.GetMask("Default");
        matrix.prefabBall = ball;
        matrix.ballSpawnPoints = new[] { Child("SpawnPoint", null).transform };
        matrix.ballSpawnPoints[0].position = new Vector3(-6f, -6f, 0f);
        go.SetActive(true);

        // At 1 s the ship still stands and by 1.2 s it is gone with the game over, so the line
        // strikes within that 0.2 s window.
        EngineHost.StepSeconds(1f);
        Assert.True(ShipAlive);
        EngineHost.StepSeconds(0.2f);
        Assert.False(ShipAlive);
        Assert.Equal(GameManager.State.GameOver, GameManager.state);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LightningMatrixOfDefaultSizeFillsEachOfItsCellsOnce()
    {
        Level();
        // The default 14 to 20 balls (17 here) on the default 5 x 3 grid, spawned above the ship.
        GameObject go = Child("LightningMatrix", null, false);
        go.transform.position = new Vector3(0f, 4f, 0f);
        MGBossLightningMatrix matrix = BossJobsTests.Add<MGBossLightningMatrix>(go);
        matrix.prefabBall = LightningBall();
        matrix.ballSpawnPoints = new[] { go.transform };
        // Reseeding just before activation keeps the ball count independent of what Level drew.
        Random.InitState(1);
        go.SetActive(true);

        EngineHost.StepSeconds(2f);
        // 15 balls with 15 distinct target positions means no two balls share a cell of the 5 x 3
        // grid.
        Assert.Equal(15, matrix.balls.Count);
        Assert.Equal(15, matrix.balls.Select(b => b.targetPos).Distinct().Count());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DetonatorLaserDestroysTheShipOnlyWhenItCanKill()
    {
        Level();
        GameObject go = new GameObject("Detonator");
        go.transform.position = new Vector3(0f, 4f, 0f);
        MGBombDetonator det = go.AddComponent<MGBombDetonator>();
        det.fxMuzzle = Fx("Muzzle", go.transform);
        det.lrLaser = Child("Laser", go.transform).AddComponent<LineRenderer>();
        det.lrLaser.positionCount = 2;
        det.playerLayerMask = LayerMask.GetMask("Default");
        // laserCanKill starts false and is switched on at the end of each pass, so only the first
        // pass runs with a harmless laser.
        det.laserCanKill = false;
        // Each pass spawns one bomb, detonates all, steps 0.3 s and checks the ship: i = 0
        // (harmless laser), i = 1 (laser beside the ship) and i = 2 (bomb with no hit box) leave
        // it alive; only i = 3 kills it, which Assert.Equal(i < 3, ...) encodes.
        for (int i = 0; i < 4; i++)
        {
            // A bomb below the ship, on the ship's layer: the laser to it crosses the ship, but the second's passes
            // 4.9 units beside it, and the third bomb has no hit box of its own.
            GameObject bullet = new GameObject("BombBullet" + i);
            bullet.tag = "Ebull";
            bullet.transform.position = new Vector3(i == 1 ? 6f : 0f, -6.5f, 0f);
            // Only the bomb of i == 2 gets no CircleCollider2D.
            if (i != 2) bullet.AddComponent<CircleCollider2D>().isTrigger = true;
            Child("Bomb", bullet.transform).AddComponent<MGBomb>();
            // The bomb is handed over through the detonator's bomb-spawn callback, passing the
            // UbhBullet on the bullet object.
            det.OnUbhSpawnBomb(bullet.AddComponent<UbhBullet>());
            det.DetonateAll();
            EngineHost.StepSeconds(0.3f);
            Assert.Equal(i < 3, ShipAlive);
            det.laserCanKill = true;
        }
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CloakedPartFadesItsOwnMaterial()
    {
        EngineHost.Reset();
        // The same material is given to the renderer and to the cloak, so the test can tell
        // whether the cloak writes to that shared material.
        Material shared = new Material(Shader.Find("Sprites/Default"));
        GameObject part = new GameObject("Part");
        part.SetActive(false);
        SpriteRenderer sr = part.AddComponent<SpriteRenderer>();
        sr.sharedMaterial = shared;
        MGCloakingInstance cloak = BossJobsTests.Add<MGCloakingInstance>(part);
        cloak.mat = shared;
        cloak.duration = 0.5f;
        cloak.autoDisengage = 1f;
        part.SetActive(true);

        cloak.Engage();
        // 0.6 s is past the 0.5 s duration: the renderer must now hold a different material at
        // _Progress 0, while the shared one stays at 1.
        EngineHost.StepSeconds(0.6f);
        Assert.NotSame(shared, sr.sharedMaterial);
        Assert.Equal(0f, sr.sharedMaterial.GetFloat("_Progress"), 3);
        Assert.Equal(1f, shared.GetFloat("_Progress"));
        // One more second passes the 1 s autoDisengage, after which the renderer's own material is
        // back at 1.
        EngineHost.StepSeconds(1f);
        Assert.Equal(1f, sr.sharedMaterial.GetFloat("_Progress"), 3);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CloakTurnedOffWhileCloakedGivesTheBossItsHitBoxBackAndCloaksAgainLater()
    {
        EngineHost.Reset();
        GameObject bossObject = new GameObject("Boss");
        // The boss object stays inactive throughout; only its childModules array and that module's
        // hit box are used.
        bossObject.SetActive(false);
        MGBossController_OLD boss = bossObject.AddComponent<MGBossController_OLD>();
        GameObject part = Child("Part", null, false);
        boss.childModules = new[] { BossJobsTests.Add<MGBaseModule>(part) };
        boss.childModules[0].hitBox = part.AddComponent<BoxCollider2D>();
        part.SetActive(true);
        GameObject go = Child("Cloak", null, false);
        go.AddComponent<SpriteRenderer>();
        MGCloakingInstance cloak = BossJobsTests.Add<MGCloakingInstance>(go);
        cloak.mat = new Material(Shader.Find("Sprites/Default"));
        cloak.boss = boss;
        go.SetActive(true);

        // Engage turns the hit box off at once; deactivating the cloak object mid-cloak gives it
        // back, and a second Engage after reactivation removes it again.
        Collider2D hitBox = boss.childModules[0].hitBox;
        cloak.Engage();
        Assert.False(hitBox.enabled);
        EngineHost.StepSeconds(1f);
        go.SetActive(false);
        Assert.True(hitBox.enabled);
        go.SetActive(true);
        cloak.Engage();
        Assert.False(hitBox.enabled);
        // With autoDisengage left at its default, the cloak must end by itself within 5.5 s and
        // return the hit box.
        EngineHost.StepSeconds(5.5f);
        Assert.True(hitBox.enabled);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ShieldFadesItsOwnParticlesInAndOut()
    {
        EngineHost.Reset();
        GameObject go = Child("Shield", null, false);
        MGShield shield = BossJobsTests.Add<MGShield>(go);
        // With fadeDur of 1 s, halfway through a fade the bubble's start colour alpha is near 0.5,
        // while the impact system's alpha is expected to stay at 1.
        shield.fadeDur = 1f;
        shield.psShield = Fx("Bubble", go.transform);
        shield.psImpact = Fx("Impact", go.transform);
        shield.col = go.AddComponent<CircleCollider2D>();
        go.SetActive(true);

        shield.Engage(true);
        EngineHost.StepSeconds(0.5f);
        Assert.Equal(0.5f, shield.psShield.main.startColor.color.a, 1);
        Assert.Equal(1f, shield.psImpact.main.startColor.color.a);
        EngineHost.StepSeconds(0.6f);
        // Engage(false) disables the collider at once, but the bubble keeps playing while it fades
        // out and stops only after the full second.
        shield.Engage(false);
        Assert.False(shield.col.enabled);
        EngineHost.StepSeconds(0.5f);
        Assert.True(shield.psShield.isPlaying);
        Assert.Equal(0.5f, shield.psShield.main.startColor.color.a, 1);
        EngineHost.StepSeconds(0.6f);
        Assert.False(shield.psShield.isPlaying);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The boss's worm spawner, off until a clip enables it: from 0.5 s on a worm every 0.6 s from the top, linked to the ship, to heal target.
    static MGSpawnWorms Worms(Enemy target)
    {
        // The worm prefab gets two nodes, Head and Tail, each with its own sprite material and a
        // container the charge can scale.
        GameObject worm = EngineHost.CreatePrefab("Worm");
        MGWorm w = worm.AddComponent<MGWorm>();
        w.enemy = worm.AddComponent<Enemy>();
        w.enemy.maxHp = 10f;
        w.col = worm.AddComponent<CircleCollider2D>();
        w.psChargeLink = Fx("ChargeLink", worm.transform);
        w.nodes = new List<MGWormNode>();
        foreach (string name in new[] { "Head", "Tail" })
        {
            MGWormNode node = Child(name, worm.transform).AddComponent<MGWormNode>();
            node.container = Child("Container", node.transform).transform;
            node.gameObject.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
            w.nodes.Add(node);
        }
        w.nodeCount = 2;
        // Speed -5 with zero amplitude moves the head in a straight line, so each worm descends
        // without weaving.
        w.nav = w.nodes[0].gameObject.AddComponent<SineWaveMove>();
        w.nav.speed = -5f;
        w.nav.amplitude = 0f;
        // The webber sits on the head with range 20; its isLinked flag is what the charge test
        // reads.
        w.webber = w.nodes[0].gameObject.AddComponent<MGWebber>();
        w.webber.range = 20f;
        // A heal effect prefab with a ParticleSystem and MGAttachTransform, handed to the worm.
        GameObject heal = EngineHost.CreatePrefab("HealFx");
        heal.AddComponent<ParticleSystem>();
        heal.AddComponent<MGAttachTransform>();
        w.prefabFxHeal = heal.transform;

        GameObject go = new GameObject("Worms");
        go.SetActive(false);
        MGSpawnWorms spawner = BossJobsTests.Add<MGSpawnWorms>(go);
        // Equal bounds in each pair take the randomness out of batch gap, worm gap and worms per
        // batch.
        spawner.batchGap = new[] { 0.5f, 0.5f };
        spawner.wormGap = new[] { 0.1f, 0.1f };
        spawner.spawnCount = new[] { 1, 1 };
        spawner.healTarget = target;
        spawner.wormPrefab = worm.transform;
        return spawner;
    }

    [Fact]
    public void WormsHealTheirTargetAndDieWithTheirSpawner()
    {
        Level();
        Enemy target = new GameObject("BossPart").AddComponent<Enemy>();
        target.hp = 50f;
        target.maxHp = 100f;
        MGSpawnWorms spawner = Worms(target);
        GameObject go = spawner.gameObject;
        go.SetActive(true);

        // The first worm comes at 0.5 s, linked to the ship all the way, and ends its life at the bottom about 2.2 s later.
        EngineHost.StepSeconds(2.5f);
        // At 2.5 s the target is still at 50 hp; healing lands only between 2.5 s and 3 s, raising
        // it into 53 to 55.
        Assert.Equal(50f, target.hp);
        EngineHost.StepSeconds(0.5f);
        Assert.InRange(target.hp, 53f, 55f);

        // Copied before deactivation because the spawner's own list must be empty afterwards,
        // while every worm in the copy must end inactive.
        List<MGWorm> alive = spawner.worms.ToList();
        Assert.NotEmpty(alive);
        go.SetActive(false);
        Assert.Empty(spawner.worms);
        Assert.All(alive, x => Assert.False(x.gameObject.activeSelf));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WormLinkedPastItsChargeTimeGrowsToItsFullSizeOnly()
    {
        Level();
        MGSpawnWorms spawner = Worms(null);
        // chargeTime is set on the prefab, so it applies to every worm the spawner instantiates.
        spawner.wormPrefab.GetComponent<MGWorm>().chargeTime = 1f;
        spawner.gameObject.SetActive(true);

        // The first worm, linked from 0.5 s, is fully charged at 1.5 s and still linked at 2.5 s.
        EngineHost.StepSeconds(2.5f);
        Assert.True(spawner.worms[0].webber.isLinked);
        // The tail node's container scale, read a second after full charge, must stay at 1.25
        // rather than keep growing.
        Assert.Equal(1.25f, spawner.worms[0].nodes[1].container.localScale.x, 3);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WormBodyNodesAddedOnSpawnDrawWithTheWormsFadeMaterial()
    {
        Level();
        MGSpawnWorms spawner = Worms(null);
        MGWorm prefab = spawner.wormPrefab.GetComponent<MGWorm>();
        GameObject node = EngineHost.CreatePrefab("Node");
        // A third node prefab with its own material; nodeCount 3 makes each worm add one node to
        // the two built into it.
        node.AddComponent<MGWormNode>().container = Child("Container", node.transform).transform;
        node.AddComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        prefab.prefabNode = node;
        prefab.nodeCount = 3;
        spawner.gameObject.SetActive(true);

        // The first worm gets its third node when it comes at 0.5 s, and draws it with the material its fade drives.
        EngineHost.StepSeconds(1f);
        MGWorm worm = spawner.worms[0];
        Assert.Equal(3, worm.nodes.Count);
        Material body = worm.nodes[1].GetComponent<SpriteRenderer>().sharedMaterial;
        // The added node must share the head node's material, and _Progress 1 on it means fully
        // shown.
        Assert.Same(worm.nodes[0].GetComponent<SpriteRenderer>().sharedMaterial, body);
        // The worm shows in full until it dies.
        Assert.Equal(1f, body.GetFloat("_Progress"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WormsWithNoHealTargetFadeAtTheBottom()
    {
        Level();
        MGSpawnWorms spawner = Worms(null);
        spawner.gameObject.SetActive(true);

        // The first worm ends its life at the bottom about 2.7 s in, and fades.
        EngineHost.StepSeconds(3f);
        // The first worm's collider being disabled is the sign that it has started to fade out.
        Assert.False(spawner.worms[0].col.enabled);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RepairDroneTurnsToTheMostDamagedPartAndRepairsIt()
    {
        EngineHost.Reset();
        GameObject bossObject = new GameObject("Boss");
        bossObject.SetActive(false);
        MGBossController_OLD boss = bossObject.AddComponent<MGBossController_OLD>();
        boss.childModules = new MGBaseModule[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject part = Child("Part" + i, null, false);
            // Parts are rotated by 90 degrees per index, so part i faces 90 times i degrees.
            part.transform.rotation = Quaternion.Euler(0f, 0f, 90f * i);
            boss.childModules[i] = BossJobsTests.Add<MGBaseModule>(part);
            boss.childModules[i].hp = boss.childModules[i].maxHp = 10000f;
            part.SetActive(true);
        }
        // From 10000 hp the parts drop to 2000, 7000 and 4000; part 0 is the most damaged but is
        // excluded below, so the drone should pick part 2 at 4000.
        boss.childModules[0].TakeDame(8000);
        boss.childModules[1].TakeDame(3000);
        boss.childModules[2].TakeDame(6000);

        GameObject drone = new GameObject("Drone");
        MGUFOBot bot = drone.AddComponent<MGUFOBot>();
        bot.anim = drone.AddComponent<Animator>();
        bot.boss = boss;
        bot.container = Child("Container", drone.transform).transform;
        GameObject disc = new GameObject("Disc");
        disc.SetActive(false);
        bot.disc = disc.AddComponent<MGBoss_Disc>();
        bot.disc.mainShotSets.Add(BossJobsTests.Add<MGBossShotSet>(Child("Set", disc.transform)));
        // the most damaged part is firing the disc's current shot set, so it is not the one repaired
        bot.disc.mainShotSets[0].modules = new[] { boss.childModules[0] };

        // After the intro and 1.5 s the drone must be working with its container at 180 degrees,
        // part 2's rotation; OnRepair then raises part 2 from 4000 to 4400 and leaves part 1 at
        // 7000.
        bot.OnDoneIntro();
        EngineHost.StepSeconds(1.5f);
        Assert.True(bot.anim.GetBool("Working"));
        Assert.Equal(180f, bot.container.eulerAngles.z, 1);
        bot.OnRepair();
        Assert.Equal(4400f, boss.childModules[2].hp);
        Assert.Equal(7000f, boss.childModules[1].hp);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FiringAShotOfTheBarrelKicksItBackThenItRecovers()
    {
        EngineHost.Reset();
        // The barrel sits under a turret parent and is created inactive, so the recoil controller
        // is attached before it wakes.
        GameObject barrel = Child("Barrel", new GameObject("Turret").transform, false);
        UbhCircleShot_OLD shot = Child("Shot", barrel.transform).AddComponent<UbhCircleShot_OLD>();
        shot._BulletPrefab = EngineHost.CreatePrefab("Bullet");
        shot._BulletNum = 1;
        // The shot is rotated to -90 degrees and fires a single bullet.
        shot.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
        barrel.AddComponent<MGRecoilController>();
        barrel.SetActive(true);

        shot.Shot();
        EngineHost.Step();
        // One frame after the shot the barrel is kicked to local y 1, and within 5 s it must
        // return to within 0.05 of 0.
        Assert.Equal(1f, barrel.transform.localPosition.y, 3);
        EngineHost.StepSeconds(5f);
        Assert.InRange(barrel.transform.localPosition.y, 0f, 0.05f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ElectroLinkClearedBetweenRoundsNoLongerHurts()
    {
        Level();
        GameObject node = EngineHost.CreatePrefab("ElectroNode");
        MGElectroMatrix_Node n = node.AddComponent<MGElectroMatrix_Node>();
        // container and floatContainer are the same child transform.
        n.container = n.floatContainer = Child("Container", node.transform).transform;
        n.psPrepLink = Fx("Prep", node.transform);
        n.psLinked = Fx("Linked", node.transform);
        GameObject beam = Child("Beam", node.transform);
        beam.AddComponent<LineRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        n.lbaLink = BossJobsTests.Add<LineBeamAnimator>(beam);
        GameObject line = Child("Line", node.transform);
        // A trigger line collider tagged "Ebull"; its enabled flag is what the test watches.
        line.tag = "Ebull";
        n.lineBox = line.AddComponent<MGBoxCol2DLine>();
        n.lineBox.box = line.AddComponent<BoxCollider2D>();
        n.lineBox.box.isTrigger = true;

        GameObject go = Child("ElectroMatrix", null, false);
        MGElectroMatrix matrix = BossJobsTests.Add<MGElectroMatrix>(go);
        matrix.prefabNode = node;
        matrix.nodeContainer = go.transform;
        // One waypoint list with two points at x = -3 and x = 3 gives a single link along y = 0.
        matrix.waypointLists = new[] { new MGWaypointList { waypoints = new List<Transform>() } };
        foreach (float x in new[] { -3f, 3f })
        {
            Transform wp = Child("Waypoint", null).transform;
            wp.position = new Vector3(x, 0f, 0f);
            matrix.waypointLists[0].waypoints.Add(wp);
        }
        // One loop, with a 0.5 s linger.
        matrix.loops = 1;
        matrix.lingerDelay = 0.5f;
        go.SetActive(true);

        // The link along y = 0 is live at 1.7 s and cleared at 2.2 s, for the swap pause of 3 s.
        EngineHost.StepSeconds(2f);
        // Looked up among the matrix's children, since the node there is an instance of the
        // prefab.
        BoxCollider2D box = go.GetComponentsInChildren<MGBoxCol2DLine>()[0].box;
        Assert.True(box.enabled);
        EngineHost.StepSeconds(0.5f);
        // Two frames of touch input, a began touch then a moved one, drag the ship; the assertion
        // confirms it lands on y = 0, the cleared link's path.
        EngineHost.SetTouches(new Touch { position = new Vector2(540, 400), phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.SetTouches(new Touch { position = new Vector2(540, 1075), phase = TouchPhase.Moved });
        EngineHost.Step();
        Assert.Equal(0f, Player.Instance.transform.position.y, 3);
        // A second later the line box must still be off and the ship sitting on it alive.
        EngineHost.StepSeconds(1f);
        Assert.False(box.enabled);
        Assert.True(ShipAlive);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SpawnerWaitsItsPenaltyAfterAKillAndTheReusedShipDiesAgain()
    {
        Level();
        GameObject prefab = EngineHost.CreatePrefab("SpawnedShip");
        // A 10 hp prefab; the spawner keeps at most one ship and has no spawn tweens.
        prefab.AddComponent<MGEnemy>().maxHp = 10f;
        GameObject go = new GameObject("Spawner");
        go.SetActive(false);
        MGSpawner spawner = go.AddComponent<MGSpawner>();
        spawner.spawnTweens = new MGTweener[0];
        spawner.prefabShip = prefab;
        spawner.maxShipCount = 1;
        spawner.gap = 0.5f;
        spawner.deathPenalty = 2f;
        go.SetActive(true);
        // One frame spawns the first ship, which the loop then kills twice.
        EngineHost.Step();

        MGEnemy ship = spawner.spawnedShips[0];
        // Each pass: 25 damage kills the 10 hp ship, at 1.5 s it is still down, at 2.5 s it is
        // back (penalty 2 s, gap 0.5 s) at its full 10 hp, and the list still holds a single ship,
        // the same instance reused.
        for (int kill = 0; kill < 2; kill++)
        {
            Assert.Equal(10f, ship.hp);
            ship.TakeDame(25);
            Assert.False(ship.gameObject.activeSelf);
            EngineHost.StepSeconds(1.5f);
            Assert.False(ship.gameObject.activeSelf);
            EngineHost.StepSeconds(1f);
            Assert.True(ship.gameObject.activeSelf);
            Assert.Single(spawner.spawnedShips);
        }
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MinesOfOneThrowMerge()
    {
        Level();
        GameObject prefab = EngineHost.CreatePrefab("AttractMine");
        MGAttractMine mine = BossJobsTests.Add<MGAttractMine>(prefab);
        // With targetPlayer off, only the merging of the thrown mines is tested.
        mine.targetPlayer = false;
        mine.attractRange = 10f;
        mine.attractSpeed = 8f;
        mine.spriteContainer = Child("Sprite", prefab.transform).transform;
        mine.scaleContainer = Child("Scale", prefab.transform).transform;
        MGMineThrower thrower = new GameObject("MineThrower").AddComponent<MGMineThrower>();
        thrower.prefabMine = prefab;
        thrower.mineCount = 3;

        // After 6 s the manager's list must still hold all three, two marked expired and one at
        // level 3, which shows all three merged into one.
        thrower.ThrowMines();
        EngineHost.StepSeconds(6f);
        List<MGAttractMine> mines = MGAttractMine_Manager.instance.aliveAtoms;
        Assert.Equal(3, mines.Count);
        Assert.Equal(3, mines.Max(m => m.level));
        Assert.Equal(2, mines.Count(m => m.expired));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A snake segment as its prefab holds it: hit box, body and wing sprites, the container it turns, the warning.
    static MGSnakeNode SnakeNode(string name, bool active)
    {
        // Built inactive and switched to active only after every field is filled; the body prefab
        // passes false so the template itself never runs.
        GameObject go = Child(name, null, false);
        MGSnakeNode node = BossJobsTests.Add<MGSnakeNode>(go);
        node.anim = go.AddComponent<Animator>();
        node.enemy = BossJobsTests.Add<Enemy>(Child("Enemy", go.transform));
        node.container = Child("Container", go.transform).transform;
        node.bodyPieces = new[] { Child("Body", node.container).AddComponent<SpriteRenderer>() };
        node.wingPieces = new[] { Child("Wing", node.container).AddComponent<SpriteRenderer>() };
        node.nextNodePos = Child("Next", go.transform).transform;
        // The warning object stays inactive even when its node is activated.
        node.matrixShotWarn = Child("Warn", go.transform, false);
        go.SetActive(active);
        return node;
    }

    [Fact]
    public void SnakeSplitsOffItsFirstBodiesAndTheLiveOnesTurnAndFire()
    {
        Level();
        GameObject bossObject = Child("Boss", null, false);
        MGBossController_OLD boss = bossObject.AddComponent<MGBossController_OLD>();
        boss.anim = bossObject.AddComponent<Animator>();
        MGSnakeNode head = SnakeNode("Head", true), tail = SnakeNode("Tail", true);
        head.transform.position = new Vector3(0f, 3f, 0f);
        MGSnake snake = BossJobsTests.Add<MGSnake>(head.gameObject);
        snake.boss = boss;
        snake.nodes = new List<MGSnakeNode> { head, tail };
        snake.tail = tail;
        snake.prefabBody = SnakeNode("SnakeBody", false).gameObject;
        snake.nodeContainer = new GameObject("Nodes").transform;
        // One split pattern of three points at x = -2, 0 and 2, all at y = 1.
        snake.splitMatrix = new[] { new MGArrayTransform { transforms = new Transform[3] } };
        for (int i = 0; i < 3; i++)
        {
            snake.splitMatrix[0].transforms[i] = Child("Point" + i, null).transform;
            snake.splitMatrix[0].transforms[i].position = new Vector3(2f * i - 2f, 1f, 0f);
        }
        // One frame lets the snake fill its chain; the test expects six nodes, head, four bodies
        // and tail, and keeps the four bodies.
        EngineHost.Step();
        MGSnakeNode[] bodies = snake.nodes.GetRange(1, 4).ToArray();

        // the split (StartMatrixLoop): the first three bodies leave the chain, the fourth stays between head and tail
        snake.StartMatrixLoop();
        // Steps one frame at a time, capped at 1080 steps, until the chain no longer has six
        // nodes.
        for (int frame = 0; frame < 18 * 60 && snake.nodes.Count == 6; frame++)
        {
            EngineHost.Step();
        }
        Assert.Equal(new[] { head, bodies[3], tail }, snake.nodes);

        // the first split body dies while the others turn to their points: those two track the ship and fire
        bodies[0].Die();
        EngineHost.StepSeconds(1.1f);
        Assert.True(bodies[1].isTrackingPlayer && bodies[2].isTrackingPlayer);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WingFinaleDetachesThreeWingsWhenAMirroredPartHasNone()
    {
        EngineHost.Reset();
        // Seed 1 fixes any random choice the finale makes.
        Random.InitState(1);
        GameObject boss = new GameObject("Boss");
        GameObject mirror = Child("Mirror", boss.transform);
        mirror.AddComponent<MGMirrorContainer>();
        var sprites = new List<Transform>();
        // Four parts under the mirror container; only the first three get a sprite under a "C"
        // child, and the fourth has none.
        for (int i = 0; i < 4; i++)
        {
            GameObject part = Child("Part" + i, mirror.transform);
            if (i < 3) sprites.Add(Child("Sprite", Child("C", part.transform).transform).transform);
        }
        MGBossES2019_P0_P1 finale = BossJobsTests.Add<MGBossES2019_P0_P1>(Child("Finale", boss.transform));
        finale.psDetach = Fx("Detach", boss.transform);

        // the clip's first three Next events each detach one wing from the boss
        for (int i = 0; i < 3; i++)
        {
            finale.Next();
        }
        // Each of the three wing sprites must end up parented to the finale's piece container.
        Assert.All(sprites, s => Assert.Same(finale.pieceContainer, s.parent));
        Assert.Empty(EngineHost.Exceptions);
    }
}
