using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays its beam sequences in order, waiting each sequence's delayAfter before starting the next.
/// </summary>
public class MGLaserMatrix : MonoBehaviour {
    public float chargeTime = .5f;
    public float lifeTime = 1f;
    public bool playOnAwake = true;
    /// <summary>
    /// Example: timeMult 0.5 halves the charge, beam and gap times.
    /// </summary>
    public float timeMult = 1f; // multiplier of charge and life time

    public List<MGLaserMatrixSeq> sequences;

    // play the first beam in the sequences, yield and play the next until no more sequences to play
    public AudioSource asCharge;
    public AudioSource asBeam;

    /// <summary>
    /// Charge and life times are copied once here, so later edits to them on this object do not
    /// reach the beams; timeMult is read live through owner.
    /// </summary>
    void Awake() {
        // by just sending reference to owner, ensures beam properties update on runtime modifications
        foreach (var beam in GetComponentsInChildren<MGLaserMatrixBeam>(true)) {
            beam.owner = this;
            beam.chargeTime = chargeTime;
            beam.lifeTime = lifeTime;
            // Shared sources are passed only when set, so beams keep their own otherwise.
            if (asCharge != null) beam.asCharge = asCharge;
            if (asBeam != null) beam.asBeam = asBeam;
        }
    }

    private void OnEnable() {
        if (playOnAwake) Play();
    }

    public void Play() {
        StartCoroutine(_Play());
    }

    /// <summary>
    /// Beams of one sequence fire together; the next sequence starts without waiting for them to
    /// finish.
    /// </summary>
    IEnumerator _Play() {
        foreach (var seq in sequences) {
            // play all beams in the seq
            foreach (var beam in seq.beams) beam.Play();
            yield return new WaitForSeconds(seq.delayAfter * timeMult);
        }
    }

    /// <summary>
    /// Stopping this object's coroutines does not end beams already playing, so each beam is
    /// stopped too.
    /// </summary>
    public void Stop() {
        StopAllCoroutines();
        foreach (var seq in sequences)
            foreach (var beam in seq.beams) beam.Stop();
    }


    }
