/*
 * Plays one beam of an MGLaserMatrix. The laser object shows while charging, then the ray and
 * muzzle show for the lifetime, then all three hide. Both waits are scaled by owner.timeMult, so
 * owner must be set before Play, which MGLaserMatrix does in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGLaserMatrixBeam : MonoBehaviour {
    public MGLaserMatrix owner;

    public float chargeTime = .5f;
    public float lifeTime = 1f;

    public AudioSource asCharge;
    public AudioSource asBeam;

    public GameObject muzzle;
    public GameObject ray;
    public GameObject laser;

    public void Play() {
        // Stopping first cancels any cycle already running, so a replay starts again from the
        // charge phase.
        Stop();
        StartCoroutine(_Play());
    }

    IEnumerator _Play() {
        if (asCharge != null) asCharge.Play();
        laser.SetActive(true);
        yield return new WaitForSeconds(chargeTime * owner.timeMult);
        if (asBeam != null) asBeam.Play();
        laser.SetActive(false);
        ray.SetActive(true);
        muzzle.SetActive(true);
        yield return new WaitForSeconds(lifeTime * owner.timeMult);
        Stop();
    }

    public void Stop() {
        StopAllCoroutines();
        muzzle.SetActive(false);
        ray.SetActive(false);
        laser.SetActive(false);
    }
}
