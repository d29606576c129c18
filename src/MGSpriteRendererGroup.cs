/*
 * Drives the alpha of a list of sprite renderers as one value and, from Start, loops a pulse that
 * grows the object while fading the sprites out.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MGSpriteRendererGroup : MonoBehaviour
{
    public List<SpriteRenderer> srs = new List<SpriteRenderer>();

    [Range(0, 1)][SerializeField] float alpha = 1;
    /// <summary>
    /// The setter pushes the value to every renderer in srs.
    /// </summary>
    public float Alpha { get { return alpha; } set { alpha = value; foreach (var sr in srs) sr.SetAlpha(alpha); } }

    [Tooltip("From, To")]
    public float[] pulseScale = new [] { 1f, 1.3f };
    public float pulseFromAlpha = 0.5f;
    public float pulseDur = 1f;

    Tween twnAlpha, twnScale;

    void OnValidate()
    {
        UpdateProperties();
    }

    public void UpdateProperties()
    {
        Alpha = alpha;
    }

    public void PlayPulse()
    {
        MGUtils.KillTween(twnScale);
        transform.localScale = Vector3.one * pulseScale[0];
        // SetLoops(-1) repeats forever, restarting from pulseScale[0] each cycle, so pulseScale
        // needs two entries. The alpha tween uses the same pulseDur, so the fade and the growth
        // stay in step.
        twnScale = transform.DOScale(pulseScale[1], pulseDur).SetLoops(-1);

        MGUtils.KillTween(twnAlpha);
        Alpha = pulseFromAlpha;
        twnAlpha = DOTween.To(()=> Alpha, x=> Alpha = x, 0, pulseDur).SetLoops(-1);
    }

    void Start()
    {
        PlayPulse();
    }
}
