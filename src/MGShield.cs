/*
 * Turns a shield particle effect and its collider on or off, tweening the start color's alpha over
 * fadeDur with DOTween, and plays an impact effect where something enters the trigger. Awake
 * records the opaque and zero-alpha colors the fades run between; Engage ignores calls that repeat
 * the current state.
 */
using UnityEngine;
using DG.Tweening;

public class MGShield : MonoBehaviour {

    public float fadeDur;
    public bool isEngaged;
    public ParticleSystem psShield;
    public Collider2D col;
    public ParticleSystem psImpact;
    /// <summary>
    /// MainModule is a handle onto psShield, so setting startColor through it changes the live
    /// system.
    /// </summary>
    ParticleSystem.MainModule mainMod;
    Tween twnFade;
    Color cOn;
    Color cOff;

    protected virtual void Awake ()
    {
        if (psShield != null) {
            mainMod = psShield.main;
            cOn = mainMod.startColor.color;
            cOff = new Color (mainMod.startColor.color.r, mainMod.startColor.color.g, mainMod.startColor.color.b, 0);
        }
    }

    public void Engage (bool engaged)
    {
        if (isEngaged == engaged) {
            return;
        }
        if (psShield != null) {
            if (engaged) {
                if (fadeDur > 0) {
                    MGUtils.KillTween (twnFade);
                    // Starting from transparent makes every engage fade in from zero, even if a
                    // fade-out was cut short.
                    mainMod.startColor = cOff;
                    twnFade = DOTween.To (() => mainMod.startColor.color, x => mainMod.startColor = x, cOn, fadeDur).SetEase (Ease.Linear);
                }
                psShield.Play ();
            } else {
                if (fadeDur > 0) {
                    MGUtils.KillTween (twnFade);
                    twnFade = DOTween.To (() => mainMod.startColor.color, x => mainMod.startColor = x, cOff, fadeDur).SetEase (Ease.Linear).OnComplete (
                        () =>
                        {
                            psShield.Stop ();
                        }
                    );
                } else {
                    psShield.Stop ();
                }
            }
        }
        if (col != null) {
            col.enabled = engaged;
        }
        isEngaged = engaged;
    }

    void OnTriggerEnter2D (Collider2D collision)
    {
        OnCollide (collision);
    }

    protected virtual void OnCollide (Collider2D collision)
    {
        if (psImpact != null) {
            // The impact plays at the midpoint: shield at (0,0) and collider at (4,2) put it at
            // (2,1).
            psImpact.transform.position = transform.position + (collision.transform.position - transform.position) * .5f;
            psImpact.Play ();
        }
    }
}
