/*
 * Plays level 1 to follow a player bullet from the pool into an enemy. A spawned enemy dies,
 * scores its points, drops out of SpawnEnemy's count and the enemy list, and goes back under the
 * pool along with the bullet. An enemy with its shield raised takes the bullet with no loss of hp.
 * Both tests set isLevel1 so the ship's own fire does not reach the enemies first.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

// Enemy as the pooled "EnemyNew" set up by SpawnEnemy; as the base of boss parts, BossJobsTests.BossSharesHealthLosesPartsChangesPhaseAndDiesIntoWaitWin.
public class EnemyJobsTests
{
    [Fact]
    public void SpawnedEnemyHitByAPlayerBulletDiesAndGoesBackToThePool()
    {
        EngineHost.Reset();
        // The fixed seed keeps the spawn positions the same from run to run.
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
                // The chosen enemy lies within 3 units of the centre and below y 5, where a bullet
                // placed on it will hit.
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

        // The bullet is spawned right on the enemy, so the next three steps are enough for the
        // hit.
        BulletController bull = PoolUtils.Spawn<BulletController>("BullPlayer", enemy.transform.position, Quaternion.identity);
        bull.setBull(0, 0, 10f, 0f);
        EngineHost.Step(3);

        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(score + enemy.pointForDie, Singleton<Score>.Instance.score);
        Assert.Equal(100, enemy.pointForDie);
        // The count drops by exactly one, so a single death is recorded.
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
        // The enemy is spawned by hand at (0, -1) with a trigger shield child 0.6 wide, then set
        // up and started.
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
        // Right after the start the shield is down. It is up 0.5 s later, and it goes down again
        // 0.5 s after taking the hit.
        Assert.False(shield.activeSelf);
        EngineHost.StepSeconds(0.5f);
        Assert.True(shield.activeSelf);

        BulletController bull = PoolUtils.Spawn<BulletController>("BullPlayer", enemy.transform.position, Quaternion.identity);
        bull.setBull(0, 0, 10f, 0f);
        EngineHost.Step(3);

        // Hp stays at 3 while the bullet is still despawned, so the shield used the hit up.
        Assert.Equal(3f, enemy.hp);
        Assert.True(enemy.gameObject.activeSelf);
        Assert.False(PoolUtils.Pool.IsSpawned(bull.transform));
        EngineHost.StepSeconds(0.5f);
        Assert.False(shield.activeSelf);
    }
}
