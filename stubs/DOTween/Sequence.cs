// Replacement for DOTween's Sequence (DG.Tweening; the package can't be had here): a timeline that plays the tweens and callbacks put in it.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        readonly List<float> times = new List<float>();
        readonly List<TweenCallback> callbacks = new List<TweenCallback>();
        float lastAppendTime;
        double lastTime = -1.0;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t)
        {
            lastAppendTime = duration;
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastAppendTime, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            // Adds any tween unchecked; DOTween skips, with a warning, a tween already killed or
            // already in a sequence.
            t.parent = this;
            tweens.Add(t);
            times.Add(atPosition);
            callbacks.Add(null);
            duration = Math.Max(duration, atPosition + t.delay + t.duration * Math.Max(t.loops, 1));
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            tweens.Add(null);
            times.Add(duration);
            callbacks.Add(callback);
            return this;
        }

        internal override void Apply(float t)
        {
            double now = (double)t * duration;
            for (int i = 0; i < tweens.Count && active; i++)
            {
                double at = times[i];
                Tween child = tweens[i];
                if (child == null)
                {
                    if (at > lastTime && at <= now + 0.00001) callbacks[i]();
                    continue;
                }
                double local = now - at - child.delay;
                if (local < 0.0 || (child.completed && lastTime - at - child.delay >= child.FullDuration)) continue;
                if (!child.started)
                {
                    child.Startup();
                    child.started = true;
                }
                child.Goto(local);
            }
            lastTime = now;
        }

        internal override void Deactivate()
        {
            active = false;
            foreach (Tween t in tweens)
            {
                if (t != null) t.Deactivate();
            }
        }
    }
}
