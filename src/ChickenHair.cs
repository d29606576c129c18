/*
 * Drifts this object through a chain of tweens. Each leg moves one unit left or right, and a
 * random amount mostly downward, over 2 to 2.5 seconds. Each leg's completion picks the next leg.
 * A separate yoyo tween swings the z rotation to -90 and back.
 */
using DG.Tweening;
using UnityEngine;

public class ChickenHair : MonoBehaviour {
    public float timeChangeTrend;
    public float angleTrend;
    public float speedMove;
    float time;
    Transform mTransform;
    /// <summary>
    /// 0 means left and 1 means right; lastDir is the previous leg, dir the current one and nextDir
    /// the one after.
    /// </summary>
    int lastDir, dir, nextDir;
    void Awake() {
        mTransform = transform;
    }
	// Use this for initialization
	void Start () {
        // AutoMove must run before EndRot, because EndRot reuses the duration that AutoMove stores
        // in time.
        AutoMove();
        EndRot();
	}

    void AutoMove()
    {
        time = Random.Range(2.0f, 2.5f);
        nextDir = Random.Range(0, 2);
        // Near the ±3.6 edges the next leg is forced inward: at x 2 the check 2 + 2 > 3.6 holds,
        // so nextDir becomes left.
        if(mTransform.position.x + 2 > 3.6f)
        {
            nextDir = 0;
        }
        if (mTransform.position.x - 2 < -3.6f)
        {
            nextDir = 1;
        }
        // Easing follows the turn pattern. A steady direction is linear, a new direction that
        // continues eases in, a direction about to reverse eases out, and a leg that both starts
        // and ends a turn eases in and out.
        if(nextDir == dir && lastDir == dir)
        {
            // 2 * dir - 1 maps dir 0 to -1 and dir 1 to +1.
            mTransform.DOMoveX(mTransform.position.x + (2 * dir - 1), time).SetEase(Ease.Linear).OnComplete(EndMove);
        }
        if (nextDir == dir && lastDir != dir)
        {
            mTransform.DOMoveX(mTransform.position.x + (2 * dir - 1), time).SetEase(Ease.InQuad).OnComplete(EndMove);
        }
        if(nextDir != dir && lastDir != dir)
        {
            mTransform.DOMoveX(mTransform.position.x + (2 * dir - 1), time).SetEase(Ease.InOutQuad).OnComplete(EndMove);
        }
        if (nextDir != dir && lastDir == dir)
        {
            mTransform.DOMoveX(mTransform.position.x + (2 * dir - 1), time).SetEase(Ease.OutQuad).OnComplete(EndMove);
        }
        mTransform.DOMoveY(mTransform.position.y + Random.Range(-2.0f, 0.1f), time).SetEase(Ease.Linear);
    }
    void EndMove()
    {
        lastDir = dir;
        dir = nextDir;
        AutoMove();
    }

    void EndRot()
    {
        mTransform.DORotate(new Vector3(0, 0, -90), time, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(1000,LoopType.Yoyo);
    }
}
