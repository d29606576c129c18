using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class EnemyKindsJobsTests
{
    static SpawnPool Pool(params GameObject[] prefabs)
    {
        SpawnPool pool = new GameObject("Pool").AddComponent<SpawnPool>();
        foreach (GameObject prefab in prefabs)
        {
            pool.CreatePrefabPool(new PrefabPool(prefab.transform));
        }
        return pool;
    }

    [Fact]
    public void StoneMiniBossGetsCampaignHpAndThrowsFourStonesPerAttack()
    {
        EngineHost.Reset();
        BossJobsTests.BossScene();
        GameManager.difficultLevelCampaign = 2;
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
        GameManager.difficultLevelCampaign = 0;
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BossGunsSwitchToTheHalfHealthSetAtHalfHealth()
    {
        EngineHost.Reset();
        var boss = new GameObject("Boss");
        boss.SetActive(false);
        Enemy enemy = boss.AddComponent<Enemy>();
        enemy.hp = 200;
        enemy.boss = true;
        ctrl_gun guns = boss.AddComponent<ctrl_gun>();
        guns.currentBoss = enemy;
        guns.Gun100 = new[] { new GameObject("Gun100") };
        guns.Gun50 = new[] { new GameObject("Gun50") };
        boss.SetActive(true);
        EngineHost.Step();

        Assert.True(guns.Gun100[0].activeSelf);
        Assert.False(guns.Gun50[0].activeSelf);
        enemy.hp = 101;
        EngineHost.Step();
        Assert.True(guns.Gun100[0].activeSelf);
        enemy.hp = 100;
        EngineHost.Step();
        Assert.False(guns.Gun100[0].activeSelf);
        Assert.True(guns.Gun50[0].activeSelf);
    }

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
}
