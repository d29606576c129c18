/*
 * Wanders the object from its local position at enable time: each pass of the Move coroutine
 * tweens toward a random point within ±range on x and y, then waits duration plus delay.
 * Disabling, or calling DisableCoroutine, stops the loop and kills the running tween.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Wanders a minion between random points around where it started.
/// </summary>
public class BossMoveRandom : MonoBehaviour
{
    public float range = 1.5f;
    public float duration = 1.5f;
    public float delay = 0.5f;
    private Vector3 startPos;
    private Tween tween;

    void OnEnable()
    {
        startPos = transform.localPosition;
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        while (true)
        {
            Vector3 target = startPos + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0);
            tween = transform.DOLocalMove(target, duration).SetEase(Ease.InOutSine);
            // The wait is longer than the tween, so each move ends and the object rests for delay
            // seconds before the next target is picked.
            yield return new WaitForSeconds(duration + delay);
        }
    }

    public void DisableCoroutine()
    {
        StopAllCoroutines();
        if (tween != null)
        {
            tween.Kill();
        }
    }

    void OnDisable()
    {
        DisableCoroutine();
    }
}
