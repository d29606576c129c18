/*
 * Animates a SpriteRenderer's size from from to to over duration seconds, restarting at from on
 * each Play, and raises onComplete when the tween finishes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class MGTweenSpriteSize : MonoBehaviour
{
    public Ease ease;
    public LoopType loopType;
    public int loops;
    private Tween twn;
    public bool playOnEnable;
    public SpriteRenderer sr;
    public Vector2 from = Vector2.zero;
    public Vector2 to = Vector2.zero;
    public float duration = 1;
    public UnityEvent onComplete;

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
        // Setting the size first makes each replay start at from rather than wherever the last
        // tween stopped.
        sr.size = from;
        twn = DOTween.To(()=> sr.size, x=> sr.size = x, to, duration).SetEase(ease).SetLoops(loops, loopType)
        .OnComplete(OnComplete);
    }

    void OnComplete()
    {
        if (onComplete != null)
        {
            onComplete.Invoke();
        }
    }
}
