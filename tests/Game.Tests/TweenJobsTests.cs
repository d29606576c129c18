using UnityEngine;
using Xunit;

// Tweens move values over stepped frames, end at their duration and call back, through BossMove_OLD.
public class TweenJobsTests
{
    static BossMove_OLD Boss()
    {
        Transform start = new GameObject("StartPoint").transform;
        start.position = new Vector3(0, 3, 0);
        GameObject go = new GameObject("Boss");
        go.transform.position = new Vector3(0, 8, 0);
        BossMove_OLD move = go.AddComponent<BossMove_OLD>();
        move.startPoint = start;
        move.speed = 2f;
        move.coutMove = 2f;
        return move;
    }

    [Fact]
    public void BossFliesInThenSwingsOnEachTweensCompletion()
    {
        EngineHost.Reset();
        Transform boss = Boss().transform;
        EngineHost.Step(); // Start makes the 2 s fly-in (OutQuint); tweens play from the next frame

        EngineHost.StepSeconds(2f);
        Assert.Equal(new Vector3(0, 3, 0), boss.position);

        // Its OnComplete (Move) started the 3 s linear swing to x = startPoint.x + coutMove.
        EngineHost.StepSeconds(1.5f);
        Assert.Equal(1f, boss.position.x, 3);
        EngineHost.StepSeconds(1.5f - EngineHost.FrameTime);
        Assert.True(boss.position.x < 1.99f);
        EngineHost.Step();
        Assert.Equal(2f, boss.position.x);

        // Move2's 6 s swing to x = -2 follows: halfway it passes the start point.
        EngineHost.StepSeconds(3f);
        Assert.Equal(0f, boss.position.x, 3);
        Assert.Equal(3f, boss.position.y);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TweenOfADestroyedBossStopsWithoutErrors()
    {
        EngineHost.Reset();
        Transform boss = Boss().transform;
        EngineHost.Step(30);
        Object.Destroy(boss.gameObject);
        EngineHost.Step();
        Vector3 left = boss.position;
        EngineHost.StepSeconds(3f);
        Assert.True(boss == null);
        Assert.Equal(left, boss.position);
        Assert.Empty(EngineHost.Exceptions);
    }
}
