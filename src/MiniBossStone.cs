/*
 * Runs a stone-throwing mini boss. Each cycle waits cooldownAtt, starts the attack animation, then
 * spawns four pooled stones at posMini 0.3 seconds apart. It sends the stones to random spots
 * around itself: upper left, lower left, upper right and lower right. Start scales hp with
 * campaign difficulty, and together with OnDestroy it keeps SpawnEnemy.count matched to the boss's
 * lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniBossStone : MonoBehaviour
{
    public Animator anim;
    public Transform posMini;
    public float cooldownAtt;

    WaitForSeconds waitAttack;
    WaitForSeconds delayAttack;
    Vector3 posSpawn;
    Transform mTrans;
    Enemy enemy;

    private void Awake()
    {
        mTrans = GetComponent<Transform>();
        waitAttack = new WaitForSeconds(cooldownAtt);
        delayAttack = new WaitForSeconds(0.3f);
        enemy = GetComponent<Enemy>();
    }

    private void Start()
    {
        SpawnEnemy.count++;
        if (GameManager.Instance != null)
        {
            enemy.hp += 0.25f * GameManager.difficultLevelCampaign * enemy.hp;
        }

        StartCoroutine(AttackStone());
    }

    private void OnDestroy()
    {
        SpawnEnemy.count--;
    }

    IEnumerator AttackStone()
    {
        // The animation flag is cleared at the start of each cycle, so it stays on through the
        // four throws and is off during the next cooldown.
        anim.SetBool("isAttack", false);
        yield return waitAttack;
        anim.SetBool("isAttack", true);
        yield return delayAttack;

        // Left targets lie between x -3.5 and 1 unit left of the boss, and this one sits 0.5 to 2
        // units above it. The boss's position is read at each throw, so targets follow it if it
        // moves.
        posSpawn.Set(Random.Range(-3.5f, mTrans.position.x - 1f), Random.Range(mTrans.position.y + 0.5f, mTrans.position.y + 2f), 0f);
        StoneBullet stone1 = PoolUtils.Spawn<StoneBullet>("StoneBullet", posMini.position, Quaternion.identity, null);
        stone1.StartMove(posSpawn);

        yield return delayAttack;

        posSpawn.Set(Random.Range(-3.5f, mTrans.position.x - 1f), Random.Range(mTrans.position.y - 0.5f, mTrans.position.y - 2f), 0f);
        StoneBullet stone2 = PoolUtils.Spawn<StoneBullet>("StoneBullet", posMini.position, Quaternion.identity, null);
        stone2.StartMove(posSpawn);

        yield return delayAttack;

        // The right pair mirrors the left, between 1 unit right of the boss and x 3.5.
        posSpawn.Set(Random.Range(mTrans.position.x + 1f, 3.5f), Random.Range(mTrans.position.y + 0.5f, mTrans.position.y + 2f), 0f);
        StoneBullet stone3 = PoolUtils.Spawn<StoneBullet>("StoneBullet", posMini.position, Quaternion.identity, null);
        stone3.StartMove(posSpawn);

        yield return delayAttack;

        posSpawn.Set(Random.Range(mTrans.position.x + 1f, 3.5f), Random.Range(mTrans.position.y - 0.5f, mTrans.position.y - 2f), 0f);
        StoneBullet stone4 = PoolUtils.Spawn<StoneBullet>("StoneBullet", posMini.position, Quaternion.identity, null);
        stone4.StartMove(posSpawn);

        StartCoroutine(AttackStone());
    }
}
