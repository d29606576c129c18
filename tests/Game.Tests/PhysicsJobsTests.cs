/*
 * Checks collisions and off-screen removal for pooled objects under simulated physics: a player
 * bullet hitting a rock, an enemy shot landing on a shield, a rock leaving the bottom in special
 * mode, and a pooled bullet reused in a different mode. NewPool puts every template into one
 * SpawnPool, and the tests spawn through PoolUtils.Spawn with a string equal to the template's
 * name. A returned object is expected to be inactive and no longer counted by IsSpawned.
 * GameManager.state is static, so each test sets it to Playing itself.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class PhysicsJobsTests
{
    /// <summary>
    /// One SpawnPool with one PrefabPool per template, in the order given. The test that needs the
    /// pool keeps the return value so it can query IsSpawned.
    /// </summary>
    static SpawnPool NewPool(params GameObject[] prefabs)
    {
        SpawnPool pool = new GameObject("Pool").AddComponent<SpawnPool>();
        foreach (GameObject prefab in prefabs)
        {
            pool.CreatePrefabPool(new PrefabPool(prefab.transform));
        }
        return pool;
    }

    /// <summary>
    /// Player bullet template: tagged "bull", with a trigger box that starts disabled and an
    /// inactive skill-10 effect child.
    /// </summary>
    static GameObject BulletPrefab()
    {
        GameObject prefab = new GameObject("BullPlayer");
        prefab.SetActive(false);
        prefab.tag = "bull";
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Rigidbody2D>();
        BoxCollider2D box = prefab.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.2f, 0.5f);
        box.isTrigger = true;
        box.enabled = false;
        GameObject fx = new GameObject("FxSkill10");
        fx.transform.SetParent(prefab.transform, false);
        fx.SetActive(false);
        BulletController bullet = prefab.AddComponent<BulletController>();
        // The BulletController fields are filled in by hand here: one collider, a one-slot sprite
        // array, and the effect child.
        bullet.coll = new Collider2D[] { box };
        bullet.imageBull = new Sprite[1];
        bullet.fxSkill10 = fx;
        return prefab;
    }

    [Fact]
    public void PlayerBulletHitsRockTakesItsDamageAndReturnsToPool()
    {
        EngineHost.Reset();
        GameManager.state = GameManager.State.Playing;
        SpawnPool pool = NewPool(BulletPrefab());
        GameObject rock = new GameObject("Rock");
        rock.transform.position = new Vector3(0f, 3f, 0f);
        rock.AddComponent<SpriteRenderer>();
        rock.AddComponent<CircleCollider2D>().radius = 0.5f;
        Stone stone = rock.AddComponent<Stone>();
        stone.hp = 100f;
        // Speed 0 keeps the rock fixed at y = 3, so only the bullet's travel decides when the two
        // meet.
        stone.speed = 0f;

        BulletController bullet = PoolUtils.Spawn<BulletController>("BullPlayer", Vector3.zero, Quaternion.identity);
        bullet.setBull(0, 0, 10f, 12f);
        // After 0.2 s the bullet is above y = 0.5 but has not reached the rock. The rock's radius
        // is 0.5 at y = 3, so its lower edge is at 2.5 and hp stays at 100.
        EngineHost.StepSeconds(0.2f);
        Assert.True(bullet.transform.position.y > 0.5f);
        Assert.Equal(100f, stone.hp);
        EngineHost.StepSeconds(0.5f);

        // By 0.7 s the hit has landed and removed 10 hp.
        Assert.Equal(90f, stone.hp);
        Assert.False(bullet.gameObject.activeSelf);
        // A hit both deactivates the bullet and despawns it from the pool.
        Assert.False(pool.IsSpawned(bullet.transform));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EnemyBulletFallsOntoShieldIsReleasedWithAHitEffect()
    {
        EngineHost.Reset();
        GameManager.state = GameManager.State.Playing;
        GameObject bullPrefab = new GameObject("EBull");
        bullPrefab.SetActive(false);
        bullPrefab.tag = "Ebull";
        bullPrefab.AddComponent<SpriteRenderer>();
        // Kinematic, so gravity does not move the shot.
        bullPrefab.AddComponent<Rigidbody2D>().isKinematic = true;
        bullPrefab.AddComponent<CircleCollider2D>().radius = 0.2f;
        bullPrefab.AddComponent<EBull>().sprites = new Sprite[1];
        // The hit effect is pooled as well; the test later finds its clone under the Pool object.
        GameObject hitPrefab = new GameObject("EffHitBull8");
        hitPrefab.SetActive(false);
        SpawnPool pool = NewPool(bullPrefab, hitPrefab);

        GameObject shield = new GameObject("Shield");
        shield.tag = "shield";
        CircleCollider2D shieldCol = shield.AddComponent<CircleCollider2D>();
        // A trigger of radius 1 at the origin, so its top edge is at y = 1.
        shieldCol.radius = 1f;
        shieldCol.isTrigger = true;
        GameObject enemyObject = new GameObject("Enemy");
        enemyObject.SetActive(false);
        enemyObject.transform.position = new Vector3(0f, 4f, 0f);
        Enemy enemy = enemyObject.AddComponent<Enemy>();
        enemy.hp = 50f;
        enemy.isFire = true;
        enemy.delayStartFire = 0.2f;
        // The enemy sits at y = 4 and fires 0.2 s after activation, at bullet speed 5.
        enemy.speedBullet = 5f;
        enemyObject.SetActive(true);

        // At 0.4 s the shot exists and is already below the enemy's y of 4.
        EngineHost.StepSeconds(0.4f);
        EBull shot = Object.FindObjectOfType<EBull>();
        Assert.NotNull(shot);
        Assert.True(shot.transform.position.y < 4f);
        // Falling from y = 4 at 5 units/s after the 0.2 s delay, a straight drop meets the
        // shield's top edge (plus the shot's 0.2 radius) at about 0.76 s, inside the total of 1 s.
        EngineHost.StepSeconds(0.6f);

        Assert.False(shot.gameObject.activeSelf);
        Assert.False(pool.IsSpawned(shot.transform));
        // The path shows that pooled instances live under the Pool object. The ?. lets a missing
        // object reach Assert.NotNull instead of throwing here.
        Transform hit = GameObject.Find("Pool/EffHitBull8(Clone)")?.transform;
        Assert.NotNull(hit);
        // The effect must appear between y 1 and 2, near the shield's top edge where the shot met
        // it.
        Assert.InRange(hit.position.y, 1f, 2f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SpecialModeRockFallingOffTheBottomGoesBackToThePool()
    {
        EngineHost.Reset();
        GameManager.state = GameManager.State.Playing;
        GameObject rockPrefab = new GameObject("Rock");
        rockPrefab.SetActive(false);
        rockPrefab.AddComponent<SpriteRenderer>();
        rockPrefab.AddComponent<Stone>();
        SpawnPool pool = NewPool(rockPrefab);
        // isSpecialMode is static; the finally block turns it off so later tests do not inherit
        // special mode.
        ItemManager.isSpecialMode = true;
        try
        {
            // Spawned low at y = -7 and moving at speed 5, the rock is expected to be despawned
            // within 0.5 s.
            Stone rock = PoolUtils.Spawn<Stone>("Rock", new Vector3(0f, -7f, 0f), Quaternion.identity);
            rock.speed = 5f;
            EngineHost.StepSeconds(0.5f);

            Assert.False(rock.gameObject.activeSelf);
            Assert.False(pool.IsSpawned(rock.transform));
            Assert.Empty(EngineHost.Exceptions);
        }
        finally
        {
            ItemManager.isSpecialMode = false;
        }
    }

    [Fact]
    public void PooledNightmareBombReusedAsSkill10ShotFliesAtItsOwnSpeed()
    {
        EngineHost.Reset();
        GameManager.state = GameManager.State.Playing;
        GameObject prefab = BulletPrefab();
        BulletController template = prefab.GetComponent<BulletController>();
        // Enlarged to 57 sprites and 15 identical colliders so that the indices given to setBull
        // below (39 and 9, then 56 and 14) fall inside both arrays.
        template.imageBull = new Sprite[57];
        template.coll = Enumerable.Repeat(template.coll[0], 15).ToArray();
        NewPool(prefab);
        BulletController bomb = PoolUtils.Spawn<BulletController>("BullPlayer", Vector3.zero, Quaternion.identity);
        bomb.setBull(39, 9, 0.5f, 4f, null, BulletController.NIGHT_MARE, 0, 3, 10, 0);
        EngineHost.StepSeconds(0.2f);
        // Returns the bomb to the pool, so the next spawn can hand back the same instance.
        bomb.Destroy2(true);

        BulletController shot = PoolUtils.Spawn<BulletController>("BullPlayer", Vector3.zero, Quaternion.identity);
        // The same object comes back, so anything the NIGHT_MARE setup left behind is still on it
        // when setBull reconfigures it.
        Assert.Same(bomb, shot);
        shot.setBull(56, 14, 10f, 17f, null, BulletController.BULLET_SKILL10);
        EngineHost.StepSeconds(0.5f);
        // Vertical velocity must be 8.5 to three decimals after 0.5 s, so no speed from the bomb
        // may carry over into the skill-10 shot.
        Assert.Equal(8.5f, shot.GetComponent<Rigidbody2D>().velocity.y, 3);
        Assert.Empty(EngineHost.Exceptions);
    }
}
