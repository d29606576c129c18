/*
 * Buzzes the handheld vibration motor once and, when loop is set, re-triggers it after each delay
 * of duration milliseconds, starting and stopping with the component's enable state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGVibrator : MonoBehaviour {

    [Tooltip("Milliseconds")]
    public long duration = 1;
    public bool playOnEnable = true;
    public bool stopOnDisable = true;
    public bool loop = true;

    private void OnEnable() {
        if(playOnEnable) {
            Vibrate();
        }
    }

    private void OnDisable() {
        if(stopOnDisable) {
            Stop();
        }
    }

    public void Vibrate() {
        // Cancels any pending repeat so only one delay chain runs at a time.
        StopAllCoroutines();
        Handheld.Vibrate();
        StartCoroutine(DelayFinish());
    }

    public void Stop() {
        StopAllCoroutines();
    }

    IEnumerator DelayFinish() {
        // Milliseconds become seconds, e.g. 500 gives a 0.5 second wait.
        yield return new WaitForSeconds(duration / 1000f);
        if(loop) {
            Vibrate();
        }
    }

}
