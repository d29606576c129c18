/*
 * Shrinks the line's width multiplier to zero over duration, replacing any fade still running.
 */
using DG.Tweening;
using UnityEngine;

public class MGFadeOutBeam : MonoBehaviour {
    public LineRenderer line;
    private Tween twn;
    public float duration = 0.25f;

    public void FadeOut() {
        MGUtils.KillTween(twn);
        twn = line.DOWidthMultiplier(0, duration);
    }
}
