// Replacement for DOTween's Tween, Tweener and TweenCallback (DG.Tweening; the package can't be had here): a tween's timeline (delay, loops, ease) and callbacks.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased;
        internal TweenCallback onComplete;
        internal bool active = true;
        internal bool paused;
        internal bool started;
        internal bool completed;
        internal Sequence parent;
        internal int createdFrame;
        internal double delayElapsed;
        internal double position;

        internal Tween() { }

        internal double FullDuration { get { return loops < 0 ? double.PositiveInfinity : (double)duration * loops; } }

        // Reads start values; runs once, when the delay is over.
        internal virtual void Startup() { }

        // Sets the target to the eased fraction t of one loop.
        internal abstract void Apply(float t);

        internal virtual void Deactivate()
        {
            active = false;
        }

        // Moves a playing tween on by dt seconds.
        internal void Advance(double dt)
        {
            if (!started)
            {
                delayElapsed += dt;
                if (delayElapsed < delay - 0.00001) return;
                dt = Math.Max(0.0, delayElapsed - delay);
                Startup();
                started = true;
            }
            Goto(position + dt);
        }

        // Puts the tween at time p (after its delay), firing OnComplete once at the end.
        internal void Goto(double p)
        {
            position = p;
            bool end = loops >= 0 && position >= FullDuration - 0.00001;
            int loop;
            float t;
            if (end)
            {
                position = FullDuration;
                loop = loops - 1;
                t = 1f;
            }
            else if (duration <= 0f)
            {
                loop = 0;
                t = 1f;
            }
            else
            {
                // A loop just ended (within rounding) shows its end value.
                double q = position / duration;
                loop = (int)Math.Round(q);
                if (loop > 0 && Math.Abs(q - loop) < 0.00001)
                {
                    loop--;
                    t = 1f;
                }
                else
                {
                    loop = (int)q;
                    t = (float)(q - loop);
                }
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            Apply(EaseCurve.Evaluate(ease, t));
            if (end && !completed)
            {
                completed = true;
                if (onComplete != null) onComplete();
                if (parent == null) Deactivate();
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    // A tweener of one value of type T read by a getter and written by a setter.
    internal sealed class ValueTween<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, float> distance;
        T start;
        T end;
        internal Action onStartup;
        internal Func<T, T, T> endFromStart;

        internal ValueTween(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, float> distance)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.distance = distance;
        }

        internal override void Startup()
        {
            if (onStartup != null) onStartup();
            start = getter();
            if (endFromStart != null) end = endFromStart(start, end);
            if (speedBased) duration = duration > 0f ? distance(start, end) / duration : 0f;
        }

        internal override void Apply(float t)
        {
            setter(t == 1f ? end : t == 0f ? start : lerp(start, end, t));
        }
    }
}
