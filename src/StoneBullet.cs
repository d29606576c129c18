/*
 * Moves a pooled stone. StartMove tweens it to a point in half a second, then 2 seconds after
 * being enabled it picks a random point at the bottom, x -5 to 5 and y -9, and heads there. It
 * despawns on touching floor, destroyall or shield tags, and despawns any bullet tagged bull that
 * it touches.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class StoneBullet : MonoBehaviour
{
    public Transform mTrans;

    Transform playerTrans;
    float timeWait;
    bool isFire;
    Vector3 target;

    void Start()
    {
        if (Player.Instance != null)
        {
            playerTrans = Player.Instance.transform;
        }
        else
        {
            // Falls back to the scene object named Character when there is no Player instance.
            playerTrans = GameObject.Find("Character").transform;
        }
    }

    public void StartMove(Vector3 pos)
    {
        mTrans.DOMove(pos, 0.5f);
    }

    void OnEnable()
    {
        // Reset on every enable because pooled stones are enabled again when reused.
        isFire = false;
        timeWait = 0;
    }

    void Update()
    {
        timeWait = timeWait + Time.deltaTime;

        if (timeWait >= 2f && !isFire)
        {
            target.Set(Random.Range(-5f, 5f), -9f, 0f);
            isFire = true;
        }

        if (isFire)
        {
            mTrans.DOMove(target, 1.6f);
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("flore") || c.CompareTag("destroyall"))
        {
            PoolUtils.Despawn(mTrans);
        }
        else if (c.CompareTag("shield"))
        {
            PoolUtils.Despawn(mTrans);
            PoolUtils.Spawn("EffHitBull8", mTrans.position, Quaternion.identity);
        }
        else if(c.CompareTag("bull"))
        {
            PoolUtils.Despawn(c.transform);
            PoolUtils.Spawn("EffBossHit", mTrans.position, Quaternion.identity);
        }
    }
}
