using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MinigameJobsTests
{
    static void PlayLevel()
    {
        LevelScene.Register();
        LevelScene.Load(1);
        EngineHost.Step();
    }

    // The boss campaign stage: the example's "Level" scene in boss-campaign mode, whose GameManager loads the boss prefab
    // "DataBossCampaign/LevelBoss4-1" (two phases, the body at the top of the screen). minigames adds the minigame
    // objects under the boss body, where its clip events (the live MGAnimEvent returned) find them.
    internal static MGAnimEvent BossStage(System.Action<Transform> minigames)
    {
        EngineHost.Reset();
        Random.InitState(7);
        BossJobsTests.Boss boss = BossJobsTests.BuildBoss(EngineHost.CreatePrefab("LevelBoss4-1"), 1000, new[] { 1f }, new[] { 1f });
        boss.root.transform.Find("StartPoint").position = boss.ctrl.transform.position = new Vector3(0f, 4f);
        boss.ctrl.boss = true;
        foreach (MGBaseModule part in boss.parts)
        {
            part.boss = true;
        }
        BossJobsTests.Add<MGAnimEvent>(boss.ctrl.gameObject);
        minigames(boss.ctrl.transform);
        EngineHost.RegisterResource("DataBossCampaign/LevelBoss4-1", boss.root);
        EngineHost.RegisterScene("Level", () =>
        {
            LevelScene.Build();
            Object.FindObjectOfType<GameManager>().bossCampaign = true;
            GameObject crystal = BossJobsTests.Child("DropCrystal", null);
            crystal.AddComponent<DropCrystalView>().anim = crystal.AddComponent<Animator>();
        });
        GameManager.levelScene = 4;
        SceneManager.LoadScene("Level");
        EngineHost.Step();
        return Object.FindObjectOfType<MGAnimEvent>();
    }

    static BoxCollider2D Wall(string name, Transform parent, Vector2 pos, Vector2 size)
    {
        GameObject go = BossJobsTests.Child(name, parent);
        go.transform.position = pos;
        BoxCollider2D col = go.AddComponent<BoxCollider2D>();
        col.size = size;
        return col;
    }

    [Fact]
    public void PongBallBouncesOffWallsAndPaddlesAndGoalsFireVolleys()
    {
        MGAnimEvent clips = BossStage(body =>
        {
            GameObject ball = EngineHost.CreatePrefab("PongBall");
            MGPongBall pongBall = BossJobsTests.Add<MGPongBall>(ball);
            pongBall.rig = ball.AddComponent<Rigidbody2D>();
            pongBall.rig.gravityScale = 0f;
            pongBall.col = ball.AddComponent<CircleCollider2D>();
            ((CircleCollider2D)pongBall.col).radius = 0.3f;
            pongBall.col.sharedMaterial = new PhysicsMaterial2D { bounciness = 1f };
            pongBall.shot = BossJobsTests.Add<UbhCircleShot_OLD>(BossJobsTests.Child("Volley", ball.transform));
            pongBall.shot._BulletNum = 8;
            pongBall.prefabPlayerBullet = EngineHost.CreatePrefab("PlayerVolleyBullet");
            pongBall.prefabEnemyBullet = EngineHost.CreatePrefab("EnemyVolleyBullet");
            MGBossController_OLD boss = body.GetComponent<MGBossController_OLD>();
            MGPongGame pong = BossJobsTests.Add<MGPongGame>(BossJobsTests.Child("Pong", body));
            pong.mgbc = boss;
            pong.prefabBall = ball;
            boss.MGBossMove_OLDPong = body.gameObject.AddComponent<MGBossMove_OLDPong>();
            boss.MGBossMove_OLDPong.owner = boss;
            boss.shield = BossJobsTests.Add<MGShield>(BossJobsTests.Child("Shield", body));
            boss.shield.col = boss.shield.gameObject.AddComponent<CircleCollider2D>();
            ((CircleCollider2D)boss.shield.col).radius = 1.5f;
            boss.shield.col.enabled = false;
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
        for (int f = 0; f < 60 * 20; f++)
        {
            LevelScene.Sweep(f);
            EngineHost.Step();
            Vector2 v = rig.velocity, p = rig.transform.position;
            wallBounces += last.x * v.x < 0f && Mathf.Abs(p.x) > 3f ? 1 : 0;
            bossReturns += last.y > 0f && v.y < 0f && p.y > 2f && p.y < 4f ? 1 : 0;
            // A goal fires a volley of 8 bullets.
            volleys += BossJobsTests.LiveBullets() >= bullets + 8 ? 1 : 0;
            bullets = BossJobsTests.LiveBullets();
            last = v;
        }
        Assert.True(wallBounces > 0 && bossReturns > 0 && volleys > 0);
        Assert.Empty(EngineHost.Exceptions);
    }

    static MGProgressBar_HStretch Bar(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        MGProgressBar_HStretch bar = go.AddComponent<MGProgressBar_HStretch>();
        bar.barWidth = 100f;
        bar.fill = go.AddComponent<RectTransform>();
        return bar;
    }

    [Fact]
    public void ConvoyDefenseSpawnsAlliesAndScoresDeathsUntilWin()
    {
        EngineHost.Reset();
        PlayLevel();
        GameObject allyPrefab = EngineHost.CreatePrefab("ConvoyShip");
        GameObject container = new GameObject("Container");
        container.transform.SetParent(allyPrefab.transform, false);
        MGCD_Ally allyTemplate = allyPrefab.AddComponent<MGCD_Ally>();
        allyTemplate.container = container.transform;
        allyTemplate.exp = allyPrefab.AddComponent<MGRandomExpDestruction>();

        GameObject game = new GameObject("ConvoyDefense");
        game.SetActive(false);
        MGMinigame_ConvoyDefense convoy = game.AddComponent<MGMinigame_ConvoyDefense>();
        convoy.spawnPoint_Ally = new GameObject("AllySpawn").transform;
        convoy.spawnPoint_Ally.position = new Vector3(-4f, -3f, 0f);
        convoy.spawnPoint_Enemy = new GameObject("EnemySpawn").transform;
        convoy.prefab_Ally = allyPrefab.transform;
        convoy.progHP_Ally = Bar("AllyHP", game.transform);
        convoy.progHP_Enemy = Bar("EnemyHP", game.transform);
        GameObject jets = new GameObject("JetSpawner");
        jets.SetActive(false);
        MGJetSpawner spawner = jets.AddComponent<MGJetSpawner>();
        spawner.startDelay = 100f;
        jets.SetActive(true);
        game.SetActive(true);
        EngineHost.StepSeconds(0.1f);

        Assert.Single(convoy.allies);
        MGCD_Ally ally = convoy.allies[0];
        Assert.Equal(1000f, ally.hp);
        Assert.Same(ally, convoy.allyLanes[ally.laneIndex]);
        Assert.Equal(10, ally.GetComponent<MGJetTarget>().priority);
        Assert.Equal(1, Player.Instance.GetComponent<MGJetTarget>().priority);
        Assert.Equal(2, spawner.jetTargets.Count);

        GameObject planeObj = new GameObject("Jet");
        MGJetPlane plane = planeObj.AddComponent<MGJetPlane>();
        plane.spawner = spawner;
        var picked = new HashSet<Transform>();
        for (int i = 0; i < 60; i++)
        {
            plane.target = null;
            plane.FindNewTarget();
            picked.Add(plane.target);
        }
        Assert.Contains(ally.transform, picked);

        int lane = ally.laneIndex;
        ally.TakeHit(600f);
        Assert.Equal(400f, ally.hp);
        ally.TakeHit(600f);
        Assert.True(ally.isDead);
        Assert.False(ally.gameObject.activeSelf);
        Assert.Equal(0.8f, convoy.hpAlly, 3);
        Assert.Empty(convoy.allies);
        Assert.Null(convoy.allyLanes[lane]);

        MGCD_Enemy enemy = new GameObject("ConvoyEnemy").AddComponent<MGCD_Enemy>();
        for (int i = 0; i < 49; i++)
        {
            enemy.OnDie();
        }
        Assert.True(game.activeSelf);
        enemy.OnDie();
        Assert.False(game.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PushedBoxRowOfMatchingSlotsBombsAndPaysRewards()
    {
        EngineHost.Reset();
        PlayLevel();
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        Sprite gold = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        Sprite gem = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

        GameObject rewardPrefab = EngineHost.CreatePrefab("BoxReward");
        MGPushableBoxRewardObject rewardTemplate = rewardPrefab.AddComponent<MGPushableBoxRewardObject>();
        rewardTemplate.sr = rewardPrefab.AddComponent<SpriteRenderer>();
        rewardTemplate.rig = rewardPrefab.AddComponent<Rigidbody2D>();

        GameObject managerObj = new GameObject("PushableBoxes");
        managerObj.SetActive(false);
        MGPushableBoxManager manager = managerObj.AddComponent<MGPushableBoxManager>();
        manager.lrConnector = managerObj.AddComponent<LineRenderer>();
        manager.pool = managerObj.AddComponent<MGPoolModifier>();
        manager.prefabReward = rewardPrefab;
        manager.psRewardTiers = new ParticleSystem[0];
        manager.rewards = new[]
        {
            new MGPushableBoxReward { requirements = new[] { new MGSpriteCombination { sprite = gold, count = 3 } }, rewardSprite = gold, rewardCount = new[] { 2, 2 } },
            new MGPushableBoxReward { requirements = new[] { new MGSpriteCombination { sprite = gem, count = 2 } }, rewardSprite = gem },
        };
        managerObj.SetActive(true);
        MGPushableBoxManager.boxes.Clear();

        var boxes = new List<MGPushableBox>();
        for (int i = 0; i < 4; i++)
        {
            GameObject go = new GameObject("Box" + i);
            go.SetActive(false);
            go.transform.position = new Vector3(-1.5f + i, i == 3 ? 3f : 2f, 0f);
            MGPushableBox box = go.AddComponent<MGPushableBox>();
            box.hp = 1500;
            box.boxIndex = i;
            box.srSlot = go.AddComponent<SpriteRenderer>();
            box.srSlot.sprite = i == 3 ? gem : gold;
            box.boxCol = go.AddComponent<BoxCollider2D>();
            box.boxAnim = go.AddComponent<Animator>();
            box.psCharge = go.AddComponent<ParticleSystem>();
            GameObject shaker = new GameObject("Shaker");
            shaker.SetActive(false);
            shaker.transform.SetParent(go.transform, false);
            box.shaker = shaker.AddComponent<MGAnimShake>();
            box.shaker.target = shaker.transform;
            go.SetActive(true);
            MGPushableBoxManager.AddBox(box);
            boxes.Add(box);
        }

        boxes[0].Push(manager.pushDistance);
        Assert.False(manager.isPlayingExpSeq);
        boxes[3].transform.position = new Vector3(1.5f, 2.2f, 0f);
        boxes[3].Push(manager.pushDistance);
        Assert.True(manager.isPlayingExpSeq);
        Assert.True(manager.lrConnector.enabled);
        Assert.False(boxes[0].boxCol.enabled);

        EngineHost.StepSeconds(2.2f);
        Assert.False(manager.isPlayingExpSeq);
        Assert.True(boxes[0].hp <= 0);
        MGPushableBoxRewardObject[] rewards = managerObj.GetComponentsInChildren<MGPushableBoxRewardObject>();
        Assert.Equal(2, rewards.Length);
        Assert.Equal(gold, rewards[0].sr.sprite);
        Assert.Empty(EngineHost.Exceptions);
    }
}
