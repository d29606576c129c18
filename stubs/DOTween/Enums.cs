// Replacement for DOTween's enums (DG.Tweening; the package can't be had here): the members the game names, and the ease curves.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Holds only some of DOTween's eases, so every member after InSine has another number than in
    /// DOTween, and an int cast to Ease picks another curve.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        OutCubic,
        InQuart,
        OutQuint,
        InExpo,
        OutExpo,
        InBack,
        InElastic,
        OutElastic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Lacks DOTween's WorldAxisAdd, so LocalAxisAdd is 2 here, not 3.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }

    public enum PathType
    {
        Linear,
        CatmullRom,
        CubicBezier
    }

    public enum PathMode
    {
        Full3D
    }

    internal static class EaseCurve
    {
        // t is the elapsed fraction of one loop (0..1); the result may leave 0..1 (Back, Elastic).
        internal static float Evaluate(Ease ease, float t)
        {
            const float back = 1.70158f;
            const float elastic = 2f * Mathf.PI / 3f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
                case Ease.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuint: return 1f - Mathf.Pow(1f - t, 5f);
                case Ease.InExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InBack: return (back + 1f) * t * t * t - back * t * t;
                case Ease.InElastic:
                    if (t <= 0f || t >= 1f) return t;
                    return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((10f * t - 10.75f) * elastic);
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t;
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * elastic) + 1f;
                default: return 1f - (1f - t) * (1f - t); // OutQuad, DOTween's default ease (also for Unset)
            }
        }
    }
}
