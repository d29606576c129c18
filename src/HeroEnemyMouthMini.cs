/*
 * Controls one mini spawned by the mouth enemy. Type 1 alternates aimed shots, fired while it can
 * turn, with a linear shot fired while it is held straight. Type 3 pulses a ring effect, and any
 * other type starts no attack loop. BeDestroy lets the owner stop its movement and return it to
 * the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using UnityEngine.UI;

public class HeroEnemyMouthMini : MonoBehaviour
{
    public int typeMouth;
    public BossMinimove enemyRotate;
    public BossMoveRandom enemyMove;

    [Header("Type1")]
    public UbhShotCtrl_OLD ubhAim;
    public UbhShotCtrl_OLD ubhLinear;

    [Header("Type3")]
    public Transform ringFx;

    WaitForSeconds waitAttack;
    WaitForSeconds waitAttack2;
    Transform mTrans;

    // Runs on every spawn, so a mini reused from the pool attacks again.
    private void OnEnable()
    {
        mTrans = gameObject.transform;

        if (typeMouth == 1)
        {
            waitAttack = new WaitForSeconds(1f);
            waitAttack2 = new WaitForSeconds(2f);
            StartCoroutine(WaitAttack1());
        }
        else if (typeMouth == 3)
        {
            waitAttack = new WaitForSeconds(3f);
            StartCoroutine(WaitAttack3());
        }
    }

    public void BeDestroy()
    {
        Debug.Log("MINI DESTROY");
        enemyMove.DisableCoroutine();
        PoolUtils.Despawn(mTrans, 0f);
    }

    /// <summary>
    /// One cycle takes 8 seconds: aimed shots at 2 and 4 seconds, held straight from 5, the linear
    /// shot at 6, then the cycle restarts at 8.
    /// </summary>
    IEnumerator WaitAttack1()
    {
        enemyRotate.keepStraight = false;

        yield return waitAttack2;
        ubhAim.StartShotRoutine();

        yield return waitAttack2;
        ubhAim.StartShotRoutine();


        yield return waitAttack;
        enemyRotate.keepStraight = true;

        yield return waitAttack;
        ubhLinear.StartShotRoutine();

        yield return waitAttack2;
        StartCoroutine(WaitAttack1());
    }

    IEnumerator WaitAttack3()
    {
        // Each pulse grows the ring to scale 2 over 1 second, then shrinks it back to 1, with 3
        // seconds between the steps.
        yield return waitAttack;
        ringFx.DOScale(2f, 1f);

        yield return waitAttack;
        ringFx.DOScale(1f, 1f);

        StartCoroutine(WaitAttack3());
    }
}
