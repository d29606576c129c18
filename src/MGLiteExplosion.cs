/*
 * Plays explosion particles at given positions, cycling through instanceCount copies so
 * overlapping blasts don't restart the same system. It plays aSrc no more than once per
 * audioMinGap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGLiteExplosion : MonoBehaviour {
    public LayerMask hitMask;
    public ParticleSystem fxExplosion;
    public float audioMinGap = .2f;
    public float radius = 1.5f;
    public int instanceCount = 1;

    ParticleSystem[] fxs;
    int index;
    ParticleSystem _fx;

    public AudioClip acExplosion;
    public AudioSource aSrc;
    bool audioPlaying;

    private void Awake() {
        if (instanceCount > 1) {
            fxs = new ParticleSystem[instanceCount];
            fxs[0] = fxExplosion;

            for (int i = 1; i < instanceCount; i++) {
                // Copies share the original's parent; an instanceCount of 3 gives the original
                // plus two copies.
                fxs[i] = Instantiate(fxExplosion.gameObject, fxExplosion.transform.parent).GetComponent<ParticleSystem>();
            }
        }
    }

    public ParticleSystem GetFx() {
        if (fxs != null) {
            // The index advances before use and wraps around: with three systems, calls return 1,
            // 2, 0, 1 in turn.
            if (index < fxs.Length - 1) index++;
            else index = 0;
            return fxs[index];
        }
        else return fxExplosion;
    }

    public void ExplodeAt(Vector2 pos) {
        _fx = GetFx();
        _fx.transform.position = pos;
        _fx.Play(true);
        // While the gap coroutine runs, further explosions stay silent; an audioMinGap of zero or
        // less never sets the flag, so every explosion plays the sound.
        if (aSrc != null && !audioPlaying) {
            aSrc.Play();
            if (audioMinGap > 0) {
                StartCoroutine(AudioGap());
            }
        }

    }

    IEnumerator AudioGap() {
        audioPlaying = true;
        yield return new WaitForSeconds(audioMinGap);
        audioPlaying = false;
    }


}
