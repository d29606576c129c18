/*
 * Runs an egg enemy through simulated time and checks that it hatches one bat and then fires a
 * ring of bullets that move apart. The bat and bullet templates start inactive, and only the bat
 * is registered in a SpawnPool. A circle shot is wired into a shot controller on a child of the
 * egg, and that controller is handed to the hatcher before the egg is switched on. MinGap measures
 * how close the bullets are to each other, so spreading can be checked without knowing each
 * bullet's direction.
 */
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class PatternJobsTests
{
    /// <summary>
    /// Smallest distance between any two points. Each pair is compared once because j starts after
    /// i. With fewer than two points it returns float.MaxValue.
    /// </summary>
    static float MinGap(List<Vector3> points)
    {
        float min = float.MaxValue;
        for (int i = 0; i < points.Count; i++)
        {
            for (int j = i + 1; j < points.Count; j++)
            {
                min = Mathf.Min(min, Vector3.Distance(points[i], points[j]));
            }
        }
        return min;
    }

    [Fact]
    public void EggHatchesItsBatThenFiresACircleOfBulletsThatSpreadOut()
    {
        EngineHost.Reset();
        SpawnPool pool = new GameObject("Pool").AddComponent<SpawnPool>();
        GameObject batPrefab = new GameObject("EggBat");
        // Kept inactive so the template itself runs no component logic while it sits in the scene.
        batPrefab.SetActive(false);
        batPrefab.AddComponent<Enemy>();
        pool.CreatePrefabPool(new PrefabPool(batPrefab.transform));
        GameObject bulletPrefab = new GameObject("EggBullet");
        bulletPrefab.SetActive(false);
        bulletPrefab.AddComponent<SpriteRenderer>();

        GameObject egg = new GameObject("HeroEnemyEgg");
        egg.SetActive(false);
        egg.transform.position = new Vector3(1f, 2f, 0f);
        egg.AddComponent<Enemy>().hp = 200f;
        GameObject gun = new GameObject("Gun");
        gun.transform.SetParent(egg.transform, false);
        UbhCircleShot_OLD circle = gun.AddComponent<UbhCircleShot_OLD>();
        circle._BulletPrefab = bulletPrefab;
        circle._BulletNum = 8;
        circle._BulletSpeed = 3f;
        UbhShotCtrl_OLD ctrl = gun.AddComponent<UbhShotCtrl_OLD>();
        // Auto-start and looping are off, so the volley the test counts comes only from the
        // hatcher driving this controller.
        ctrl._StartOnAwake = false;
        ctrl._Loop = false;
        ctrl._ShotList.Add(new UbhShotCtrl_OLD.ShotInfo { _ShotObj = circle, _AfterDelay = 0f });
        HeroEnemyEgg hatcher = egg.AddComponent<HeroEnemyEgg>();
        hatcher.timeSpawn = 1f;
        hatcher.maxSpawn = 1;
        hatcher.gunShot = ctrl;
        // Switched on only after every field is set, so enable-time code sees the finished setup.
        egg.SetActive(true);

        // With timeSpawn at 1 s, 0.9 s is before the hatch, so no bullet may exist yet. The next
        // 0.2 s brings the clock to 1.1 s, past the hatch.
        EngineHost.StepSeconds(0.9f);
        Assert.Empty(Object.FindObjectsOfType<UbhBullet>());
        EngineHost.StepSeconds(0.2f);

        // Single fails unless exactly one enemy other than the egg exists, which matches maxSpawn
        // = 1.
        Enemy bat = Object.FindObjectsOfType<Enemy>().Single(e => e.gameObject != egg);
        Assert.Equal(10f, bat.hp);
        List<UbhBullet> bullets = Object.FindObjectsOfType<UbhBullet>().ToList();
        Assert.Equal(8, bullets.Count);
        List<Vector3> before = bullets.Select(b => b.transform.position).ToList();
        EngineHost.StepSeconds(0.5f);
        List<Vector3> after = bullets.Select(b => b.transform.position).ToList();

        // At speed 3 for 0.5 s a bullet covers 1.5 units, so each one must lie between 1.3 and 3
        // units from the egg.
        Assert.All(after, p => Assert.InRange(Vector3.Distance(p, egg.transform.position), 1.3f, 3f));
        // Spreading out means the closest pair grew apart by more than half a unit.
        Assert.True(MinGap(after) > MinGap(before) + 0.5f);
        Assert.Equal(8, Object.FindObjectsOfType<UbhBullet>().Length);
        Assert.Empty(EngineHost.Exceptions);
    }
}
