/*
 * Runs a mini boss that waits delaySpawn seconds, glides to posStart over 1.5 seconds, then loops
 * an attack that alternates between its two guns, starting with gun2. Start scales hp with
 * campaign difficulty, and together with OnDestroy it keeps SpawnEnemy.count matched to the boss's
 * lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MiniBossShit : MonoBehaviour
{
    public Transform posStart;
    public float delaySpawn;
    public float delayAttack;

    public UbhShotCtrl_OLD gun1;
    public UbhShotCtrl_OLD gun2;
    public Animator animBoss;

    WaitForSeconds waitAttack;
    WaitForSeconds waitReAttack;
    WaitForSeconds waitCooldown;

    Transform mTrans;
    Enemy enemy;

    int stepAttack = 1;

    private void Start()
    {
        SpawnEnemy.count++;
        mTrans = GetComponent<Transform>();
        waitAttack = new WaitForSeconds(delayAttack);
        waitReAttack = new WaitForSeconds(1.2f);
        waitCooldown = new WaitForSeconds(0.5f);
        enemy = GetComponent<Enemy>();

        if (GameManager.Instance != null)
        {
            enemy.hp += 0.25f * GameManager.difficultLevelCampaign * enemy.hp;
        }

        StartCoroutine(WaitSpawn());
    }

    IEnumerator WaitSpawn()
    {
        yield return new WaitForSeconds(delaySpawn);
        mTrans.DOMove(posStart.position, 1.5f);
        // The attack loop starts together with the glide, so its first delayAttack wait overlaps
        // the move.
        StartCoroutine(WaitAttack());
    }

    private void OnDestroy()
    {
        SpawnEnemy.count--;
    }

    /// <summary>
    /// Each cycle waits delayAttack, turns the attack animation on, fires one gun 1.2 seconds later
    /// and turns the animation off 0.5 seconds after that, then restarts. With delayAttack 2, a
    /// shot leaves every 3.7 seconds.
    /// </summary>
    IEnumerator WaitAttack()
    {
        yield return waitAttack;
        animBoss.SetBool("isAttack", true);
        yield return waitReAttack;
        if (stepAttack == 1)
        {
            gun2.StartShotRoutine();
            stepAttack = 2;
        }
        else
        {
            gun1.StartShotRoutine();
            stepAttack = 1;
        }
        yield return waitCooldown;
        animBoss.SetBool("isAttack", false);
        StartCoroutine(WaitAttack());
    }


}
