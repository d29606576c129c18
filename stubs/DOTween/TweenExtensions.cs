// Replacement for DOTween's tween settings and controls (DG.Tweening; the package can't be had here): SetEase, SetLoops, SetDelay, SetSpeedBased, OnComplete, Kill, IsActive, IsPlaying.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        // loops: -1 plays for ever; 0 and 1 play once. OnComplete runs after the last loop.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.started) t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.started) t.loopType = loopType;
            return t.SetLoops(loops);
        }

        // The start values are read when the delay is over.
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = delay;
            return t;
        }

        // The duration given becomes a speed: units (degrees for rotations) per second.
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            if (t != null && !t.started) t.speedBased = isSpeedBased;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // A tween that is null or already killed is left alone.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete && t.loops >= 0 && !t.completed)
            {
                if (!t.started)
                {
                    t.Startup();
                    t.started = true;
                }
                t.Goto(t.FullDuration);
            }
            t.Deactivate();
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && !t.paused;
        }
    }
}
