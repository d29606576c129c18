/*
 * Plays a particle effect and, when duration is positive, returns the object to the pool after
 * that many seconds; with a zero duration or despawnOnFinish off it stays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGEffectOneShot : MonoBehaviour {

    public bool despawnOnFinish = true;
    public ParticleSystem ps;
    public AudioClip ac;
    public float duration;

    public void Play() {
        if (ps != null) {
            ps.Play(true);
        }
        if (duration > 0) {
            StartCoroutine(DelayFinish());
        }
    }

    private IEnumerator DelayFinish() {
        yield return new WaitForSeconds(duration);
        if (despawnOnFinish) {
            PoolUtils.Despawn(transform);
        }
    }
}
