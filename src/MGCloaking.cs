/*
 * Cloaks an object by tweening the material's _Progress value between 1 and minAlpha. Engage fades
 * out, hides the boss modules' hitboxes unless getHitCloaked is set, turns on the enableOnCloak
 * objects and plays the sound. Disengage undoes each step and plays the sound backwards. With
 * autoDisengage above 0 a cloak ends by itself, and a two-element randomAutoCloak range schedules
 * the next cloak after each uncloak.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MGCloaking : MonoBehaviour
{
    public float duration = 1f;
    public float autoDisengage = 5f;
    public MGBossController_OLD boss;
    public bool visibleOnEnable = true;
    public bool visibleOnDisable = true;
    public GameObject[] enableOnCloak;
    public bool isCloaked = false;
    public bool getHitCloaked = false;
    public Material mat;
    public float minAlpha = 0;
    public AudioSource aSrc;
    public float[] randomAutoCloak;
    public bool disengageOnEnable = false;

    Tween twn;
    List<MGBaseModule> mods = new List<MGBaseModule>();
    private float _alpha = 1f;
    public float alpha
    {
        get
        {
            // Reading goes to the material, so the value tracks a running tween rather than the
            // last value set here.
            _alpha = mat.GetFloat("_Progress");
            return _alpha;
        }
        set
        {
            _alpha = value;
            mat.SetFloat("_Progress", _alpha);
        }
    }

    protected virtual void Awake()
    {
        alpha = _alpha;
    }

    private void OnEnable()
    {
        // Starting at alpha 0 and marked as cloaked lets Disengage run and fade the object in,
        // instead of returning early.
        if (disengageOnEnable == true)
        {
            alpha = 0f;
            isCloaked = true;
            Disengage();
        }
        else if (visibleOnEnable)
        {
            alpha = 1f;
        }

        // A range such as [3, 6] cloaks once after a random 3 to 6 seconds.
        if (randomAutoCloak.Length == 2)
        {
            StartCoroutine(AutoCloak(Random.Range(randomAutoCloak[0], randomAutoCloak[1])));
        }
    }

    private void OnDisable()
    {
        if (twn != null && twn.IsActive())
        {
            twn.Kill(false);
        }
        // Disabling stops the auto-disengage timer, so the hitboxes hidden by the cloak come back
        // here and a later Engage can cloak again.
        foreach (var m in mods)
        {
            m.hitBox.enabled = true;
        }
        mods.Clear();
        isCloaked = false;
        if (visibleOnDisable)
        {
            alpha = 1f;
        }
    }

    IEnumerator AutoCloak(float dur)
    {
        yield return new WaitForSeconds(dur);
        Engage();
    }

    public void Engage()
    {
        if (isCloaked == true)
        {
            return;
        }
        isCloaked = true;

        Fade(minAlpha, duration);

        if (autoDisengage > 0)
        {
            StartCoroutine(DelayDisengage());
        }

        if (getHitCloaked == false && boss != null)
        {
            // Only hitboxes enabled at cloak time are recorded, so Disengage turns exactly those
            // back on and leaves alone any that were already off.
            mods.Clear();
            foreach (var m in boss.childModules)
            {
                if (m.hitBox != null && m.hitBox.enabled == true)
                {
                    mods.Add(m);
                    m.hitBox.enabled = false;
                }
            }
        }

        foreach (var o in enableOnCloak)
        {
            o.SetActive(true);
        }

        if (aSrc != null)
        {
            aSrc.timeSamples = 0;
            aSrc.pitch = 1;
            aSrc.Play();
        }
    }

    IEnumerator DelayDisengage()
    {
        yield return new WaitForSeconds(autoDisengage);
        Disengage();
    }

    public void Disengage()
    {
        if (isCloaked == false)
        {
            return;
        }
        // This cancels a pending DelayDisengage and any AutoCloak, so an early uncloak is not
        // followed by a stale timer.
        StopAllCoroutines();
        isCloaked = false;
        Fade(1f, duration);

        if (getHitCloaked == false && mods.Count > 0)
        {
            foreach (var m in mods)
            {
                m.hitBox.enabled = true;
            }

            mods.Clear();
        }


        foreach (var o in enableOnCloak)
        {
            o.SetActive(false);
        }

        if (aSrc != null)
        {
            // Starting at the last sample with pitch -1 plays the cloak clip in reverse.
            aSrc.timeSamples = aSrc.clip.samples - 1;
            aSrc.pitch = -1;
            aSrc.Play();
        }

        if (randomAutoCloak.Length == 2)
        {
            StartCoroutine(AutoCloak(Random.Range(randomAutoCloak[0], randomAutoCloak[1])));
        }
    }

    public void Fade(float to, float dur = 1f, float from = -2)
    {
        // A from value below -1, such as the default -2, means start from the current alpha; -1
        // and above is used as the start value itself.
        if (from < -1)
        {
            from = alpha;
        }
        if (twn != null && twn.IsActive())
        {
            twn.Kill(false);
        }
        alpha = from;
        twn = DOTween.To(() => alpha, x => alpha = x, to, dur);
    }
}
