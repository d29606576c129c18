using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 25: boss skills started as the boss's clips start them (the object a clip enables, or the public method its event calls).
public class BossSkillJobsTests
{
    static GameObject Child(string name, Transform parent, bool active = true)
    {
        return BossJobsTests.Child(name, parent, active);
    }

    static ParticleSystem Fx(string name, Transform parent)
    {
        return Child(name, parent).AddComponent<ParticleSystem>();
    }

    // The level scene gives the ship, the camera, the pool and the score that the skills reach.
    static void Level()
    {
        EngineHost.Reset();
        Random.InitState(7);
        LevelScene.Register();
        LevelScene.Load(1);
        EngineHost.Step();
    }

    static bool ShipAlive
    {
        get { return Player.Instance.gameObject.activeSelf; }
    }

    [Fact]
    public void LightningMatrixLineDestroysTheShipItCrosses()
    {
        Level();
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

        // One 12-unit cell: the ball sits at (-6, -6), and the line to it from (6, -3) crosses the ship at (0, -4.5).
        GameObject go = Child("LightningMatrix", null, false);
        go.transform.position = new Vector3(6f, -3f, 0f);
        MGBossLightningMatrix matrix = BossJobsTests.Add<MGBossLightningMatrix>(go);
        matrix.maxBalls = new[] { 1, 1 };
        matrix.nRows = 1;
        matrix.nCols = 1;
        matrix.cellWidth = 12f;
        matrix.targetLayerMask = LayerMask.GetMask("Default");
        matrix.prefabBall = ball.transform;
        matrix.ballSpawnPoints = new[] { Child("SpawnPoint", null).transform };
        matrix.ballSpawnPoints[0].position = new Vector3(-6f, -6f, 0f);
        go.SetActive(true);

        EngineHost.StepSeconds(1f);
        Assert.True(ShipAlive);
        EngineHost.StepSeconds(0.2f);
        Assert.False(ShipAlive);
        Assert.Equal(GameManager.State.GameOver, GameManager.state);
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
        det.laserCanKill = false;
        for (int i = 0; i < 2; i++)
        {
            // A bomb below the ship: the laser to it crosses the ship.
            GameObject bullet = new GameObject("BombBullet" + i);
            bullet.tag = "Ebull";
            bullet.transform.position = new Vector3(0f, -6.5f, 0f);
            bullet.AddComponent<CircleCollider2D>().isTrigger = true;
            Child("Bomb", bullet.transform).AddComponent<MGBomb>();
            det.OnUbhSpawnBomb(bullet.AddComponent<UbhBullet>());
            det.DetonateAll();
            EngineHost.StepSeconds(0.3f);
            Assert.Equal(i == 0, ShipAlive);
            det.laserCanKill = true;
        }
        Assert.Empty(EngineHost.Exceptions);
    }
}
