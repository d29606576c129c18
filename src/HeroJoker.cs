/*
 * Every delayAttack seconds, fires one of four attack triggers on the joker's animator, each
 * chosen with equal chance. The coroutine restarts itself after each pick, so it keeps running
 * while the object stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroJoker : MonoBehaviour
{
    public float delayAttack;
    public Animator animJoker;

    bool isAttack;

    WaitForSeconds waitAttack;
    WaitForSeconds waitAttack2;
    WaitForSeconds waitAttack3;

    private void Awake()
    {
        // delayAttack is read only here, so a change made after Awake does not change the
        // interval.
        waitAttack = new WaitForSeconds(delayAttack);
        waitAttack3 = new WaitForSeconds(3f);
    }

    private void OnEnable()
    {
        StartCoroutine(WaitAttack());
    }

    IEnumerator WaitAttack()
    {
        yield return waitAttack;
        var type = Random.Range(0, 4);

        switch (type)
        {
            case 0:
                animJoker.SetTrigger("isAttack1");
                break;
            case 1:
                animJoker.SetTrigger("isAttack2");
                break;
            case 2:
                animJoker.SetTrigger("isAttack3");
                break;
            case 3:
                animJoker.SetTrigger("isAttack4");
                break;
        }
        StartCoroutine(WaitAttack());
    }

}
