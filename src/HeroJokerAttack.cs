/*
 * Provides the joker's attack actions. The melee action switches the collider off for 2.5 seconds,
 * the two throw actions fire the left or right shot controller once, and the bubble action starts
 * a burst that Update spreads over frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HeroJokerAttack : MonoBehaviour
{
    public Collider2D boxCollider;
    public UbhShotCtrl_OLD ubhShotLeft;
    public UbhShotCtrl_OLD ubhShotRight;

    Vector3 posFireBubble;
    bool isFireBubble;
    int countBubble;
    float delayBubble;

    private WaitForSeconds waitMelee;

    private void Start()
    {
        waitMelee = new WaitForSeconds(2.5f);
    }

    public void AttackMelee()
    {
        StartCoroutine(WaitMelee());
    }

    IEnumerator WaitMelee()
    {
        boxCollider.enabled = false;
        yield return waitMelee;
        boxCollider.enabled = true;
    }

    public void AttackThrowLeft()
    {
        ubhShotLeft.StartShotRoutine();
    }

    public void AttackThrowRight()
    {
        ubhShotRight.StartShotRoutine();
    }

    public void AttackBubble()
    {
        // Resetting the count makes a new burst start over, even while an earlier one is still
        // running.
        countBubble = 0;
        isFireBubble = true;
    }

    private void Update()
    {
        // Spawns one bubble per frame at a random x between -3.5 and 3.5 and y -7, so a burst of
        // 20 takes 20 frames.
        if (isFireBubble)
        {
            var x = UnityEngine.Random.Range(-3.5f, 3.5f);
            posFireBubble.Set(x, -7f, 0);
            PoolUtils.Spawn("BullJoker2", posFireBubble, Quaternion.identity);

            countBubble++;

            if (countBubble>=20)
            {
                isFireBubble = false;
            }
        }
    }
}
