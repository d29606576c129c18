/*
 * Drives the pong, convoy defense, jet spawner and pushable-box slot machine minigames through the
 * engine host. BossStage builds a boss prefab and lets each test add its minigame objects under
 * the boss body. It then registers the prefab and a level scene builder, loads the scene and
 * returns the live clip handler. Tests start a game by invoking or enabling it through that
 * handler and step frames, steering the ship with LevelScene.Sweep or DragShip. They count
 * bounces, volleys, pushes or spawns from per-frame state, and every test checks that the host
 * logged no exceptions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MinigameJobsTests
{
    // The boss campaign stage: the example's "Level" scene in boss-campaign mode, whose GameManager loads the boss prefab
    // "DataBossCampaign/LevelBoss4-1" (two phases, the body at the top of the screen). minigames adds the minigame
    // objects under the boss body, where its clip events (the live MGAnimEvent returned) find them.
    internal static MGAnimEvent BossStage(System.Action<Transform> minigames)
    {
        EngineHost.Reset();
        // A fixed seed makes the boss's and the minigames' random choices repeat between runs.
        Random.InitState(7);
        BossJobsTests.Boss boss = BossJobsTests.BuildBoss(EngineHost.CreatePrefab("LevelBoss4-1"), 1000, new[] { 1f }, new[] { 1f });
        // The chained assignment puts both the StartPoint child and the controller at (0, 4), so
        // the body starts where it stands.
        boss.root.transform.Find("StartPoint").position = boss.ctrl.transform.position = new Vector3(0f, 4f);
        boss.ctrl.boss = true;
        // Each part is flagged as boss along with the controller.
        foreach (MGBaseModule part in boss.parts)
        {
            part.boss = true;
        }
        // The clip handler sits on the controller object, the same transform the minigame builders
        // receive as body.
        BossJobsTests.Add<MGAnimEvent>(boss.ctrl.gameObject);
        // Minigames are added to the template before it is registered under the resource path, so
        // the loaded copy carries them.
        minigames(boss.ctrl.transform);
        EngineHost.RegisterResource("DataBossCampaign/LevelBoss4-1", boss.root);
        EngineHost.RegisterScene("Level", () =>
        {
            LevelScene.Build();
            // The scene builder runs when "Level" loads. After LevelScene.Build it switches the
            // GameManager to boss-campaign mode and adds a DropCrystalView with its Animator.
            Object.FindObjectOfType<GameManager>().bossCampaign = true;
            GameObject crystal = BossJobsTests.Child("DropCrystal", null);
            crystal.AddComponent<DropCrystalView>().anim = crystal.AddComponent<Animator>();
        });
        GameManager.levelScene = 4;
        SceneManager.LoadScene("Level");
        // One step lets the scene load and the boss spawn before the lookup below.
        EngineHost.Step();
        return Object.FindObjectOfType<MGAnimEvent>();
    }

    /// <summary>
    /// A box collider with no Rigidbody2D acts as static geometry; the pong test uses four of them
    /// as side walls and goals.
    /// </summary>
    static BoxCollider2D Wall(string name, Transform parent, Vector2 pos, Vector2 size)
    {
        GameObject go = BossJobsTests.Child(name, parent);
        go.transform.position = pos;
        BoxCollider2D col = go.AddComponent<BoxCollider2D>();
        col.size = size;
        return col;
    }

    // The pong ball prefab: a bouncy circle whose goals fire a volley of 8 bullets.
    static GameObject PongBall()
    {
        GameObject ball = EngineHost.CreatePrefab("PongBall");
        MGPongBall pongBall = BossJobsTests.Add<MGPongBall>(ball);
        // Zero gravity keeps the ball on straight lines, and a bounciness of 1 keeps its speed
        // across bounces.
        pongBall.rig = ball.AddComponent<Rigidbody2D>();
        pongBall.rig.gravityScale = 0f;
        pongBall.col = ball.AddComponent<CircleCollider2D>();
        ((CircleCollider2D)pongBall.col).radius = 0.3f;
        pongBall.col.sharedMaterial = new PhysicsMaterial2D { bounciness = 1f };
        pongBall.shot = BossJobsTests.Add<UbhCircleShot_OLD>(BossJobsTests.Child("Volley", ball.transform));
        pongBall.shot._BulletNum = 8;
        // The player's and the enemy's volleys use separate bullet prefabs.
        pongBall.prefabPlayerBullet = EngineHost.CreatePrefab("PlayerVolleyBullet");
        pongBall.prefabEnemyBullet = EngineHost.CreatePrefab("EnemyVolleyBullet");
        return ball;
    }

    [Fact]
    public void PongBallBouncesOffWallsAndPaddlesAndGoalsFireVolleys()
    {
        MGAnimEvent clips = BossStage(body =>
        {
            MGBossController_OLD boss = body.GetComponent<MGBossController_OLD>();
            MGPongGame pong = BossJobsTests.Add<MGPongGame>(BossJobsTests.Child("Pong", body));
            pong.mgbc = boss;
            pong.prefabBall = PongBall();
            // The pong move component is owned by the boss controller. The shield's radius-1.5
            // collider is built disabled around the body at y = 4.
            boss.MGBossMove_OLDPong = body.gameObject.AddComponent<MGBossMove_OLDPong>();
            boss.MGBossMove_OLDPong.owner = boss;
            boss.shield = BossJobsTests.Add<MGShield>(BossJobsTests.Child("Shield", body));
            boss.shield.col = boss.shield.gameObject.AddComponent<CircleCollider2D>();
            ((CircleCollider2D)boss.shield.col).radius = 1.5f;
            boss.shield.col.enabled = false;
            // The walls stand at x = ±4 and are 1 wide, so their inner faces are at ±3.5. The
            // goals stand at y = ±7.5 and span the 8-unit field.
            Wall("WallL", body.parent, new Vector2(-4f, 0f), new Vector2(1f, 16f));
            Wall("WallR", body.parent, new Vector2(4f, 0f), new Vector2(1f, 16f));
            Wall("EnemyGoal", body.parent, new Vector2(0f, 7.5f), new Vector2(8f, 1f));
            Wall("PlayerGoal", body.parent, new Vector2(0f, -7.5f), new Vector2(8f, 1f));
        });
        // The clip event serves; the ship sweeping along the bottom is the player's paddle, the boss's shield the boss's.
        clips.OnInvoke("Pong|StartGame");
        Rigidbody2D rig = MGPongBall.instance.rig;
        int wallBounces = 0, bossReturns = 0, volleys = 0, bullets = 0;
        Vector2 last = Vector2.zero;
        // The loop runs 1200 steps, 20 s.
        for (int f = 0; f < 60 * 20; f++)
        {
            LevelScene.Sweep(f);
            EngineHost.Step();
            Vector2 v = rig.velocity, p = rig.transform.position;
            // A wall bounce is a frame where the x velocity changes sign while |x| > 3. The
            // radius-0.3 ball meets an inner face at |x| = 3.2; for example, last.x = 2 and v.x =
            // -2 give -4 < 0.
            wallBounces += last.x * v.x < 0f && Mathf.Abs(p.x) > 3f ? 1 : 0;
            // A boss return is the y velocity turning from up to down while 2 < y < 4, just under
            // the boss at y = 4 with its 1.5 shield.
            bossReturns += last.y > 0f && v.y < 0f && p.y > 2f && p.y < 4f ? 1 : 0;
            // A goal fires a volley of 8 bullets.
            volleys += BossJobsTests.LiveBullets() >= bullets + 8 ? 1 : 0;
            // bullets carries this frame's count into the next comparison, so a rise of 8 or more
            // within a single step marks one volley.
            bullets = BossJobsTests.LiveBullets();
            last = v;
        }
        Assert.True(wallBounces > 0 && bossReturns > 0 && volleys > 0);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PongWithNoBossControllerServesTheBallAndEndsWithTheScoreEffect()
    {
        // Here mgbc, the boss move component and the walls are all left out; only the ball, the
        // score effect and the field animator are wired.
        MGAnimEvent clips = BossStage(body =>
        {
            MGPongGame pong = BossJobsTests.Add<MGPongGame>(BossJobsTests.Child("Pong", body));
            pong.prefabBall = PongBall();
            pong.psScore = BossJobsTests.Child("Score", pong.transform).AddComponent<ParticleSystem>();
            pong.gameFieldAnim = BossJobsTests.Child("Field", pong.transform).AddComponent<Animator>();
        });
        MGPongGame game = MGPongGame.instance;
        clips.OnInvoke("Pong|StartGame");
        // After 2.5 s the ball must be moving with its collider on, and the field animator must be
        // in "Show".
        EngineHost.StepSeconds(2.5f);
        Assert.True(MGPongBall.instance.isMoving && MGPongBall.instance.col.enabled);
        Assert.True(game.gameFieldAnim.GetCurrentAnimatorStateInfo(0).IsName("Show"));

        clips.OnInvoke("Pong|StopGame");
        // One step after StopGame, the game must be stopped, the ball inactive, the score effect
        // playing and the field in "Hide".
        EngineHost.Step();
        Assert.False(game.isGameStarted || MGPongBall.instance.gameObject.activeSelf);
        Assert.True(game.psScore.isPlaying);
        Assert.True(game.gameFieldAnim.GetCurrentAnimatorStateInfo(0).IsName("Hide"));
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// A 100-wide horizontal stretch bar with a RectTransform fill; the convoy game gets one for
    /// each side's HP.
    /// </summary>
    static MGProgressBar_HStretch Bar(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        MGProgressBar_HStretch bar = go.AddComponent<MGProgressBar_HStretch>();
        bar.barWidth = 100f;
        bar.fill = go.AddComponent<RectTransform>();
        return bar;
    }

    // A finger drags the ship sideways to x (the drag is relative: the ship follows the finger's moves), then lifts.
    internal static void DragShip(float x)
    {
        Transform ship = PlayerController.Instance.transform;
        // The finger starts at screen point (540, 400), and only its moves matter.
        Vector3 finger = new Vector3(540f, 400f);
        // pxPerUnit is the screen-x distance between world x = 0 and x = 1, which turns a world
        // step into a finger step.
        float pxPerUnit = Camera.main.WorldToScreenPoint(Vector3.right).x - Camera.main.WorldToScreenPoint(Vector3.zero).x;
        EngineHost.SetTouches(new Touch { fingerId = 0, position = finger, phase = TouchPhase.Began });
        EngineHost.Step();
        // Each move shifts the finger by at most 0.1 world units' worth of pixels toward x. Going
        // from 0 to 3 takes about 30 steps, inside the 120-step cap, and the loop stops once the
        // ship is within 0.05.
        for (int f = 0; f < 120 && Mathf.Abs(ship.position.x - x) > 0.05f; f++)
        {
            finger.x += Mathf.Clamp(x - ship.position.x, -0.1f, 0.1f) * pxPerUnit;
            EngineHost.SetTouches(new Touch { fingerId = 0, position = finger, phase = TouchPhase.Moved });
            EngineHost.Step();
        }
        // Clearing the touches lifts the finger, and one last step lets the controller see the
        // release.
        EngineHost.SetTouches();
        EngineHost.Step();
    }

    [Fact]
    public void ConvoyAlliesTakeEnemyFireAndEnemyDeathsEmptyTheBarUntilWin()
    {
        MGAnimEvent clips = BossStage(body =>
        {
            GameObject allyPrefab = EngineHost.CreatePrefab("ConvoyShip");
            // The ally is a 2×1 kinematic trigger whose bulletDamage of 1000 is meant to end it in
            // one hit.
            BoxCollider2D allyCol = allyPrefab.AddComponent<BoxCollider2D>();
            allyCol.size = new Vector2(2f, 1f);
            allyCol.isTrigger = true;
            allyPrefab.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            MGCD_Ally allyTemplate = BossJobsTests.Add<MGCD_Ally>(allyPrefab);
            allyTemplate.container = BossJobsTests.Child("Container", allyPrefab.transform).transform;
            allyTemplate.bulletDamage = 1000f;
            allyTemplate.exp = BossJobsTests.Add<MGRandomExpDestruction>(allyPrefab);
            // disableOldObjs is false and the single piece array holds the Hull child, with a
            // 0.1–0.2 s delay and no sounds.
            allyTemplate.exp.disableOldObjs = false;
            allyTemplate.exp.pieceArrays = new[] { new MGExpDelayRange { pieces = new[] { BossJobsTests.Child("Hull", allyTemplate.container) }, delayRange = new[] { 0.1f, 0.2f }, acSmallExp = new AudioClip[0] } };

            // Enemies drift right and fire once, a second after they appear.
            GameObject enemyPrefab = EngineHost.CreatePrefab("ConvoyEnemy");
            enemyPrefab.layer = LayerMask.NameToLayer("Enemy");
            enemyPrefab.AddComponent<CircleCollider2D>().isTrigger = true;
            MGEnemy enemyTemplate = enemyPrefab.AddComponent<MGEnemy>();
            // Each enemy has 10 hp, fires after 1 s at bullet speed 3 and drifts along x at 0.25
            // units a second.
            enemyTemplate.hp = 10f;
            enemyTemplate.isFire = true;
            enemyTemplate.delayStartFire = 1f;
            enemyTemplate.speedBullet = 3f;
            enemyTemplate.autoMoveSpeed = new Vector3(0.25f, 0f);
            enemyPrefab.AddComponent<MGCD_Enemy>();

            GameObject game = BossJobsTests.Child("Convoy", body, false);
            MGMinigame_ConvoyDefense convoy = BossJobsTests.Add<MGMinigame_ConvoyDefense>(game);
            convoy.allyLanes = new MGCD_Ally[1];
            // One lane and a fixed 0.5 s enemy spawn interval (both ends of the range are equal).
            convoy.spawnInterval_Enemy = new[] { 0.5f, 0.5f };
            convoy.enemyHPPerc = 0.25f;
            convoy.spawnPoint_Ally = BossJobsTests.Child("AllySpawn", body.parent).transform;
            // The ally enters from the left at (-4.5, -1), and the enemies appear at (-2, 5).
            convoy.spawnPoint_Ally.position = new Vector3(-4.5f, -1f);
            convoy.spawnPoint_Enemy = BossJobsTests.Child("EnemySpawn", body.parent).transform;
            convoy.spawnPoint_Enemy.position = new Vector3(-2f, 5f);
            convoy.prefab_Ally = allyPrefab.transform;
            convoy.prefab_Enemy = enemyPrefab.transform;
            convoy.progHP_Ally = Bar("AllyHP", game.transform);
            convoy.progHP_Enemy = Bar("EnemyHP", game.transform);
            // The carrier: its damage lowers the enemy bar.
            GameObject carrier = BossJobsTests.Child("Carrier", game.transform);
            carrier.transform.position = new Vector3(3f, 2f);
            carrier.layer = enemyPrefab.layer;
            carrier.AddComponent<CircleCollider2D>().isTrigger = true;
            MGCD_EnemyHit carrierHit = carrier.AddComponent<MGCD_EnemyHit>();
            carrierHit.hp = 60f;
            carrierHit.hpPercPerDmg = 0.005f;
            MGJetSpawner jets = BossJobsTests.Add<MGJetSpawner>(BossJobsTests.Child("JetSpawner", body));
            // A start delay of 100 s outlasts both 20 s loops, so the spawner launches no planes
            // of its own. The test builds its own plane only to query targets.
            jets.startDelay = 100f;
        });
        MGMinigame_ConvoyDefense game = clips.transform.Find("Convoy").GetComponent<MGMinigame_ConvoyDefense>();
        clips.OnEnableObject("Convoy");
        // Parking the ship at x = 3 puts it under the carrier at (3, 2).
        DragShip(3f);

        // One lane, so one ally at a time; the jets would pick it far more often than the ship.
        MGCD_Ally ally = Assert.Single(game.allies);
        Assert.Equal(10, ally.GetComponent<MGJetTarget>().priority);
        Assert.Equal(1, Player.Instance.GetComponent<MGJetTarget>().priority);
        MGJetPlane plane = new GameObject("Jet").AddComponent<MGJetPlane>();
        plane.spawner = MGJetSpawner.instance;
        var picked = new HashSet<Transform>();
        for (int i = 0; i < 60; i++)
        {
            // Clearing target before each FindNewTarget makes every call a fresh pick; across 60
            // picks the ally must come up at least once.
            plane.target = null;
            plane.FindNewTarget();
            picked.Add(plane.target);
        }
        Assert.Contains(ally.transform, picked);

        // The ship under the carrier shoots it; an enemy bullet wrecks the crossing ally.
        for (int f = 0; f < 60 * 20 && !ally.isDead; f++)
        {
            EngineHost.Step();
        }
        // After the ally's death the test expects its hp at 0, hpAlly at 0.8 (to 3 places),
        // hpEnemy between 0.5 and 0.8, and enemies still present.
        Assert.Equal(0f, ally.hp);
        Assert.Equal(0.8f, game.hpAlly, 3);
        Assert.InRange(game.hpEnemy, 0.5f, 0.8f);
        Assert.NotEmpty(game.enemies);
        // 0.3 s is past the 0.2 s top of the piece delay range, so the Hull fragment exists by
        // then.
        EngineHost.StepSeconds(0.3f);
        Assert.NotNull(GameObject.Find("Fragment - Hull"));

        // Drifting enemies reach the ship's fire; those shot down come back from the pool whole, and the deaths empty the bar and win.
        for (int f = 0; f < 60 * 20 && game.gameObject.activeSelf; f++)
        {
            EngineHost.Step();
        }
        Assert.All(game.enemies.FindAll(e => e.gameObject.activeSelf), e => Assert.True(e.GetComponent<Enemy>().hp > 0f));
        Assert.Equal(0f, game.hpEnemy);
        Assert.False(game.gameObject.activeSelf);
        // The minigame closes while the GameManager is still in Playing.
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        // The win ends the boss's phase.
        EngineHost.StepSeconds(1f);
        // The boss's phase index is expected to move from 0 to 1.
        Assert.Equal(1, Object.FindObjectOfType<MGBossController_OLD>().currentPhase);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The box slot machine under the boss body, its boxes all of one gold slot sprite; a row of four golds pays 2 rewards.
    static MGAnimEvent BoxStage(Sprite gold, int boxesPerRow)
    {
        return BossStage(body =>
        {
            GameObject boxPrefab = EngineHost.CreatePrefab("Box");
            boxPrefab.layer = LayerMask.NameToLayer("Enemy");
            MGPushableBox box = boxPrefab.AddComponent<MGPushableBox>();
            box.srSlot = boxPrefab.AddComponent<SpriteRenderer>();
            box.boxCol = boxPrefab.AddComponent<BoxCollider2D>();
            box.boxCol.isTrigger = true;
            box.boxAnim = boxPrefab.AddComponent<Animator>();
            box.psCharge = boxPrefab.AddComponent<ParticleSystem>();
            box.psShotCharge = BossJobsTests.Child("ShotCharge", boxPrefab.transform).AddComponent<ParticleSystem>();
            box.sprite = BossJobsTests.Child("Sprite", boxPrefab.transform);
            box.shot = BossJobsTests.Add<UbhCircleShot_OLD>(BossJobsTests.Child("Shot", boxPrefab.transform));
            box.shot._BulletPrefab = EngineHost.CreatePrefab("BoxBullet");
            box.shaker = BossJobsTests.Child("Shaker", boxPrefab.transform, false).AddComponent<MGAnimShake>();
            box.shaker.target = box.shaker.transform;

            GameObject rewardPrefab = EngineHost.CreatePrefab("BoxReward");
            MGPushableBoxRewardObject reward = rewardPrefab.AddComponent<MGPushableBoxRewardObject>();
            reward.sr = rewardPrefab.AddComponent<SpriteRenderer>();
            reward.rig = rewardPrefab.AddComponent<Rigidbody2D>();

            GameObject managerObj = BossJobsTests.Child("Boxes", body, false);
            // Boxes are spawned from the manager at y = 6 with a fixed 0.25 s gap and a fall speed
            // of 1.
            managerObj.transform.position = new Vector3(0f, 6f);
            MGPushableBoxManager manager = BossJobsTests.Add<MGPushableBoxManager>(managerObj);
            manager.lrConnector = managerObj.AddComponent<LineRenderer>();
            manager.pool = BossJobsTests.Add<MGPoolModifier>(managerObj);
            manager.prefabBox = boxPrefab;
            manager.prefabReward = rewardPrefab;
            manager.boxSpawnTimeGap = new[] { 0.25f, 0.25f };
            manager.fallSpeed = new[] { 1f, 1f };
            // A single slot sprite means every box shows gold. The reward range [2, 2] fixes the
            // payout at exactly 2.
            manager.smSprites = new[] { gold };
            manager.rewards = new[] { new MGPushableBoxReward { requirements = new[] { new MGSpriteCombination { sprite = gold, count = 4 } }, rewardSprite = gold, rewardCount = new[] { 2, 2 } } };
            manager.boxesPerRow = boxesPerRow;
        });
    }

    [Fact]
    public void JetSpawnerKeepsAtMostItsMaxPlanesOutAndReplacesOneShotDown()
    {
        EngineHost.Reset();
        LevelScene.Register();
        LevelScene.Load(1);
        EngineHost.Step();
        GameObject jet = EngineHost.CreatePrefab("JetPlane");
        jet.AddComponent<MGJetPlane>().enemy = jet.AddComponent<Enemy>();
        GameObject go = new GameObject("JetSpawner");
        // The object stays inactive while the fields are set; Unity defers Awake and OnEnable
        // until SetActive(true).
        go.SetActive(false);
        MGJetSpawner spawner = go.AddComponent<MGJetSpawner>();
        spawner.prefabJetPlane = jet.transform;
        spawner.startDelay = 0f;
        // New planes come every 0.2 s, up to 2 at once.
        spawner.spawnInterval = new[] { 0.2f, 0.2f };
        spawner.maxPlanes = 2;
        go.SetActive(true);

        // The planes wait at the top for 2 s or more before they launch.
        EngineHost.StepSeconds(1f);
        // After 1 s both slots are filled and no more planes are added.
        Assert.Equal(2, spawner.planes.Count);
        MGJetPlane downed = spawner.planes[0];
        // Killing a plane must deactivate it and drop it from the list.
        downed.enemy.TakeDame(100);
        Assert.False(downed.gameObject.activeSelf);
        Assert.Single(spawner.planes);
        // 0.3 s exceeds the 0.2 s interval, so one replacement brings the count back to 2.
        EngineHost.StepSeconds(0.3f);
        Assert.Equal(2, spawner.planes.Count);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BoxesFallArePushedByShotsAndAMatchingRowBombsAndPaysRewards()
    {
        Sprite gold = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        MGAnimEvent clips = BoxStage(gold, 4);
        MGPushableBoxManager boxes = clips.transform.Find("Boxes").GetComponent<MGPushableBoxManager>();
        clips.OnEnableObject("Boxes");
        // 0.2 s is under the 0.25 s gap, so exactly one box exists. Falling at speed 1 from y = 6
        // for 0.2 s puts it at 6 - 0.2 = 5.8.
        EngineHost.StepSeconds(0.2f);
        MGPushableBox first = Assert.Single(MGPushableBoxManager.boxes);
        Assert.Same(first, boxes.boxesInRow[first.boxIndex]);
        Assert.Equal(gold, first.srSlot.sprite);
        Assert.InRange(first.hp, 1500f, 2100f);
        Assert.Equal(5.8f, first.transform.position.y, 1);

        // The ship sweeps under the boxes: its shots push them up until four in a row line up.
        var lastY = new Dictionary<MGPushableBox, float>();
        int pushes = 0;
        // The loop stops once the explosion sequence starts, capped at 300 steps.
        for (int f = 0; f < 60 * 5 && !boxes.isPlayingExpSeq; f++)
        {
            LevelScene.Sweep(f);
            EngineHost.Step();
            foreach (MGPushableBox box in MGPushableBoxManager.boxes)
            {
                pushes += lastY.TryGetValue(box, out float y) && box.transform.position.y > y ? 1 : 0;
                lastY[box] = box.transform.position.y;
            }
        }
        Assert.True(pushes > 0);
        Assert.True(boxes.isPlayingExpSeq && boxes.lrConnector.enabled);
        // The boxes in the matched row are the ones whose colliders are disabled, and four are
        // expected.
        MGPushableBox[] row = MGPushableBoxManager.boxes.FindAll(b => !b.boxCol.enabled).ToArray();
        Assert.Equal(4, row.Length);

        // 2.1 s later, every box in the row must be at hp ≤ 0 and two gold rewards must sit under
        // the manager.
        EngineHost.StepSeconds(2.1f);
        Assert.All(row, b => Assert.True(b.hp <= 0));
        MGPushableBoxRewardObject[] rewards = boxes.GetComponentsInChildren<MGPushableBoxRewardObject>();
        Assert.Equal(2, rewards.Length);
        Assert.Equal(gold, rewards[0].sr.sprite);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BoxesSpawnedAgainKeepOneBoxPerGap()
    {
        MGAnimEvent clips = BoxStage(Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)), 4);
        clips.OnEnableObject("Boxes");
        EngineHost.StepSeconds(0.5f);
        // Spawning is started again at 0.5 s, after the enable has already begun spawning.
        clips.OnInvoke("Boxes|StartSpawning");
        EngineHost.Step();
        int spawned = MGPushableBoxManager.boxes.Count;
        // A box every 0.25 s.
        EngineHost.StepSeconds(1f);
        Assert.Equal(4, MGPushableBoxManager.boxes.Count - spawned);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FiveColumnsOfBoxesLineUpFourAndBomb()
    {
        MGAnimEvent clips = BoxStage(Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)), 5);
        MGPushableBoxManager boxes = clips.transform.Find("Boxes").GetComponent<MGPushableBoxManager>();
        clips.OnEnableObject("Boxes");
        // The loop also stops at the first logged exception, so the Assert.Empty below reports it.
        for (int f = 0; f < 60 * 10 && !boxes.isPlayingExpSeq && EngineHost.Exceptions.Count == 0; f++)
        {
            LevelScene.Sweep(f);
            EngineHost.Step();
        }
        Assert.Empty(EngineHost.Exceptions);
        Assert.True(boxes.isPlayingExpSeq);
        // boxIndex 4 is the fifth column, which exists only with five boxes per row.
        Assert.Contains(MGPushableBoxManager.boxes, b => b.boxIndex == 4);
    }
}
