/*
 * Tweens the transform's scale from its current value to to, when Play is called or on enable if
 * playOnEnable is set.
 */
using UnityEngine;
using DG.Tweening;

public class MGTweenScale : MonoBehaviour
{
    public Ease ease;
    public LoopType loopType;
    public int loops;
    private Tween twn;
    public bool playOnEnable;
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public float duration = 1;

    void OnEnable()
    {
        if (playOnEnable)
        {
            Play();
        }
    }

    public void Play()
    {
        MGUtils.KillTween(twn);
        // With DOTween, loops of -1 repeats forever.
        twn = transform.DOScale(to, duration).SetEase(ease).SetLoops(loops, loopType);
    }
}
