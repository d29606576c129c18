/*
 * Runs a short-lived enemy that drifts at random and, unless it is killed or leaves its bounds
 * first, turns into a hero enemy egg after five seconds. OnEnable starts two coroutines: a
 * countdown that spawns the egg and destroys this object, and a wander loop that tweens to a
 * nearby point about every 2.5 seconds. Update checks hp and local position each frame, and when
 * either fails it destroys the object with an explosion effect.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EggBat : MonoBehaviour
{
    public Enemy enemy;

    //Components
    private Transform mTrans;
    //Variable
    private bool isDestroy = false;

    WaitForSeconds timeWait;
    WaitForSeconds timeWait2;
    Coroutine corSpawn;
    Vector3 newPos;

    private void Awake()
    {
        mTrans = gameObject.transform;
        timeWait = new WaitForSeconds(5);
        timeWait2 = new WaitForSeconds(0.5f);
    }

    private void OnEnable()
    {
        isDestroy = false;
        // Only the countdown is kept in a field, because Update has to stop it when the enemy dies
        // early.
        corSpawn = StartCoroutine(WaitSpawn());
        StartCoroutine(MoveRandom());
    }

    private void OnDestroy()
    {
        if(corSpawn != null)
        {
            StopCoroutine(corSpawn);
        }
    }

    IEnumerator MoveRandom()
    {
        yield return timeWait2;
        // The target lies within 0.3 units of the current position on each axis, with z forced to
        // 0.
        newPos.Set(mTrans.position.x + Random.Range(-0.3f, 0.3f), mTrans.position.y + Random.Range(-0.3f, 0.3f), 0);
        mTrans.DOMove(newPos, 2f).SetEase(Ease.Linear).OnComplete(() => {
            StartCoroutine(MoveRandom());
        });
    }

    IEnumerator WaitSpawn()
    {
        yield return timeWait;
        BulletController.SpawnImpact("FxEnemyTele", mTrans.position, Quaternion.identity);
        Transform egg = BulletController.SpawnImpact("HeroEnemyEgg", mTrans.position, Quaternion.identity);
        egg.SetParent(transform.parent);
        // The egg gets ten times this enemy's hp, and a maxSpawn of 1 stops it after one bat.
        egg.GetComponent<Enemy>().hp = transform.GetComponent<Enemy>().hp * 10;
        egg.GetComponent<HeroEnemyEgg>().maxSpawn = 1;
        Destroy(gameObject);
    }

    void Update()
    {
        if (!isDestroy)
        {
            // The bounds are in local space: x must stay within ±3.5 and y within ±6 of the
            // parent.
            if (enemy.hp <= 0 || mTrans.localPosition.y > 6 || mTrans.localPosition.y < -6 || mTrans.localPosition.x > 3.5f || mTrans.localPosition.x < -3.5f)
            {
                BulletController.SpawnImpact("FxTrapExplose", mTrans.position, Quaternion.identity);
                StopCoroutine(corSpawn);
                Destroy(gameObject);
                // The flag stops a second effect and Destroy call in frames before the destroy
                // takes effect.
                isDestroy = true;
            }
        }
    }
}
