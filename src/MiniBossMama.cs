/*
 * Runs a mini boss that scales its hp with campaign difficulty on each enable, then loops an
 * attack. After cooldownAtt it plays the attack animation, shows two effects and drops one black
 * hole on the lower left and one on the lower right of the screen. Start and OnDestroy keep
 * SpawnEnemy.count matched to the boss's lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MiniBossMama : MonoBehaviour
{
    public GameObject fxAttack1;
    public GameObject fxAttack2;
    public float cooldownAtt;
    public Animator anim;

    WaitForSeconds waitAttack;
    WaitForSeconds delayAttack;
    WaitForSeconds delayHideFx;
    Vector3 posSpawn;
    Transform mTrans;
    Enemy enemy;

    private void Awake()
    {
        mTrans = GetComponent<Transform>();
        waitAttack = new WaitForSeconds(cooldownAtt);
        delayAttack = new WaitForSeconds(0.5f);
        delayHideFx = new WaitForSeconds(2f);
        enemy = GetComponent<Enemy>();
    }

    private void OnEnable()
    {
        if (GameManager.Instance != null)
        {
            // Adds 25% of current hp per difficulty level, so 100 hp at level 2 becomes 150.
            enemy.hp += 0.25f * GameManager.difficultLevelCampaign * enemy.hp;
        }

        StartCoroutine(AttackTrap());
    }

    private void Start()
    {
        SpawnEnemy.count++;
    }

    private void OnDestroy()
    {
        SpawnEnemy.count--;
    }

    IEnumerator AttackTrap()
    {
        yield return waitAttack;

        anim.SetBool("isAttack", true);

        yield return delayAttack;

        fxAttack1.SetActive(true);
        fxAttack2.SetActive(true);

        yield return delayAttack;

        posSpawn.Set(Random.Range(-3.5f, 0f), Random.Range(-3f, -6.5f), 0f);
        PoolUtils.Spawn<BlackHole>("BlackHole", posSpawn, Quaternion.identity, null);

        yield return delayAttack;

        posSpawn.Set(Random.Range(0f, 3.5f), Random.Range(-3f, -6.5f), 0f);
        PoolUtils.Spawn<BlackHole>("BlackHole", posSpawn, Quaternion.identity, null);

        // The next attack starts before the effects hide, so the 2 second hide overlaps the next
        // cooldown.
        StartCoroutine(AttackTrap());

        anim.SetBool("isAttack", false);

        yield return delayHideFx;

        fxAttack1.SetActive(false);
        fxAttack2.SetActive(false);
    }
}
