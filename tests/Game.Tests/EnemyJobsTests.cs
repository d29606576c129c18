using PathologicalGames;
using UnityEngine;
using Xunit;

// Issue 6: Enemy as the pooled "EnemyNew" set up by SpawnEnemy, and as the base of boss parts (MGBaseModule) and bosses.
public class EnemyJobsTests
{
    [Fact]
    public void SpawnedEnemyHitByAPlayerBulletDiesAndGoesBackToThePool()
    {
        EngineHost.Reset();
        Random.InitState(7);
        LevelScene.Register();
        TSingleton<GameContext>.Instance.isLevel1 = true; // the first level's ship holds fire until touched
        LevelScene.Load(1);
        Enemy enemy = null;
        for (int i = 0; i < 600 && enemy == null; i++)
        {
            EngineHost.Step();
            foreach (Enemy e in Object.FindObjectsOfType<Enemy>())
            {
                if (Mathf.Abs(e.transform.position.x) < 3f && e.transform.position.y < 5f)
                {
                    enemy = e;
                }
            }
        }
        Assert.NotNull(enemy);
        Assert.Equal(3f, enemy.hp); // DataEnemy/Level1-1 through SetInfo
        int count = SpawnEnemy.count;
        int score = Singleton<Score>.Instance.score;

        BulletController bull = PoolUtils.Spawn<BulletController>("BullPlayer", enemy.transform.position, Quaternion.identity);
        bull.setBull(0, 0, 10f, 0f);
        EngineHost.Step(3);

        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(score + enemy.pointForDie, Singleton<Score>.Instance.score);
        Assert.Equal(100, enemy.pointForDie);
        Assert.Equal(count - 1, SpawnEnemy.count);
        Assert.False(PoolUtils.Pool.IsSpawned(enemy.transform));
        Assert.Same(PoolUtils.Pool.transform, enemy.transform.parent);
        Assert.DoesNotContain(enemy, GameManager.enemyList);
        Assert.False(PoolUtils.Pool.IsSpawned(bull.transform));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RaisedShieldTakesThePlayerBulletAndGoesDownAgain()
    {
        EngineHost.Reset();
        LevelScene.Register();
        TSingleton<GameContext>.Instance.isLevel1 = true;
        LevelScene.Load(1);
        EngineHost.Step(2);
        Enemy enemy = PoolUtils.Spawn<Enemy>("EnemyNew", new Vector3(0, -1, 0), Quaternion.identity);
        GameObject shield = new GameObject("Shield");
        shield.tag = "ShieldEnemy";
        shield.transform.SetParent(enemy.transform, false);
        CircleCollider2D col = shield.AddComponent<CircleCollider2D>();
        col.radius = 0.6f;
        col.isTrigger = true;
        enemy.shield = shield;
        enemy.SetInfo(3, -1, 100, 0f, 4f, false, false, 0f, true, 0.5f, 0, 0f);
        enemy.StartNew(0f, 0);
        EngineHost.Step();
        Assert.False(shield.activeSelf);
        EngineHost.StepSeconds(0.5f);
        Assert.True(shield.activeSelf);

        BulletController bull = PoolUtils.Spawn<BulletController>("BullPlayer", enemy.transform.position, Quaternion.identity);
        bull.setBull(0, 0, 10f, 0f);
        EngineHost.Step(3);

        Assert.Equal(3f, enemy.hp);
        Assert.True(enemy.gameObject.activeSelf);
        Assert.False(PoolUtils.Pool.IsSpawned(bull.transform));
        EngineHost.StepSeconds(0.5f);
        Assert.False(shield.activeSelf);
    }

    // A boss part as the prefab's inspector has it: the arrays Unity would serialise empty.
    static MGBaseModule Part(string name, MGBossController_OLD boss, bool active)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(boss.transform, false);
        go.SetActive(active);
        MGBaseModule part = go.AddComponent<MGBaseModule>();
        part.hp = 10;
        part.awakeTweens = new MGTweener[0];
        part.childModules = new MGBaseModule[0];
        part.phaseDisableAnimOverride = new MGAttachTransform[0];
        part.disableOnDes = new MonoBehaviour[0];
        part.deactivateOnDes = new GameObject[0];
        part.activateOnDes = new GameObject[0];
        part.disableShotsOnDes = new int[0];
        part.disableAnimStateOnDes = new int[0];
        part.disablePathStateOnDes = new string[0];
        return part;
    }

    [Fact]
    public void BossPartKilledEndsItsPhase()
    {
        EngineHost.Reset();
        BossJobsTests.BossScene();
        GameObject go = new GameObject("Boss");
        go.SetActive(false);
        MGBossController_OLD boss = go.AddComponent<MGBossController_OLD>();
        boss.phaseShots = new[] { 1, 1 };
        boss.phaseShotGap = new MGArrayInt[0];
        boss.phaseDuration = new float[0];
        boss.awakeTweens = new MGTweener[0];
        boss.fadeOutLasers = new MGFadeOutLaser[0];
        boss.sortingGroups = new UnityEngine.Rendering.SortingGroup[0];
        boss.anim = new GameObject("Body").AddComponent<Animator>();
        boss.anim.transform.SetParent(go.transform, false);
        MGBossMove_OLD move = boss.anim.gameObject.AddComponent<MGBossMove_OLD>();
        move.startPoint = go.transform;
        GameObject bar = new GameObject("HpBar");
        bar.transform.SetParent(go.transform, false);
        boss.hpBoss = new GameObject("Fill").AddComponent<UnityEngine.UI.Image>();
        boss.hpBoss.transform.SetParent(bar.transform, false);
        MGBaseModule first = Part("Wing", boss, true);
        MGBaseModule second = Part("Core", boss, false);
        boss.phase0Objs = new[] { first };
        boss.phase1Objs = new[] { second };
        boss.phase2Objs = new MGBaseModule[0];
        boss.childModules = new[] { first, second };
        go.SetActive(true);
        EngineHost.Step(2);
        Assert.Equal(20f, boss.hp);

        first.TakeDame(10);

        Assert.True(first.isDead);
        Assert.Equal(1, boss.currentPhase);
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal(1, boss.anim.GetInteger("phase"));
        Assert.Equal(10f, boss.hp);
        EngineHost.Step(2);
        Assert.Empty(EngineHost.Exceptions);
    }
}
