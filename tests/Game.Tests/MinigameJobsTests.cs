using System.Collections.Generic;
using UnityEngine;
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
