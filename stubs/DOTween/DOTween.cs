// Replacement for DOTween's DOTween class (DG.Tweening; the package can't be had here): makes tweens and moves every playing one once a frame, by scaled time, on the engine stand-in's loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.Updating += Update;
            EngineHost.Resetting += Reset;
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Add(new ValueTween<float>(getter, setter, endValue, duration, LerpFloat, DistanceFloat));
        }

        public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new ValueTween<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped, Vector2.Distance));
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new ValueTween<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, Vector3.Distance));
        }

        public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            return Add(new ValueTween<Color>(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => ((Vector4)(b - a)).magnitude));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                // Matches tweens by target reference only; DOTween also kills tweens whose id
                // equals targetOrId, which this stub never checks.
                if (t.active && t.parent == null && ReferenceEquals(t.target, targetOrId))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in tweens)
            {
                // Like Kill, this looks at targets only, where DOTween also counts tweens by id.
                if (t.active && t.parent == null && ReferenceEquals(t.target, targetOrId) && (!alsoCheckIfIsPlaying || !t.paused))
                {
                    return true;
                }
            }
            return false;
        }

        internal static int SetPaused(object target, bool paused)
        {
            int count = 0;
            foreach (Tween t in tweens)
            {
                if (t.active && t.parent == null && ReferenceEquals(t.target, target) && t.paused != paused)
                {
                    t.paused = paused;
                    count++;
                }
            }
            return count;
        }

        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static float DistanceFloat(float a, float b)
        {
            return Mathf.Abs(b - a);
        }

        // Every new tween plays from the next frame on.
        internal static T Add<T>(T t) where T : Tween
        {
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
            return t;
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            int frame = Time.frameCount;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.paused || t.parent != null || t.createdFrame == frame) continue;
                // A tween whose target was destroyed stops without callbacks.
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.Deactivate();
                    continue;
                }
                try
                {
                    t.Advance(dt);
                }
                catch (Exception e)
                {
                    // As in DOTween's safe mode, a tween that throws is killed and the others go on.
                    t.Deactivate();
                    EngineHost.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        static void Reset()
        {
            foreach (Tween t in tweens) t.Deactivate();
            tweens.Clear();
        }
    }
}
