// Replacement for DOTween's Transform and Component shortcuts (DG.Tweening; the package can't be had here): move, scale, rotate, jump, path and shake tweens, and DOKill/DOPause/DOPlay.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration, false);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            ValueTween<Quaternion> t = new ValueTween<Quaternion>(() => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.SlerpUnclamped, Quaternion.Angle);
            t.target = target;
            return DOTween.Add(t);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            ValueTween<Quaternion> t = new ValueTween<Quaternion>(() => target.localRotation, q => target.localRotation = q, endValue, duration, Quaternion.SlerpUnclamped, Quaternion.Angle);
            t.target = target;
            return DOTween.Add(t);
        }

        // Moves linearly to endValue while hopping numJumps times jumpPower high on Y.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, false, endValue, jumpPower, numJumps, duration, snapping);
        }

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, true, endValue, jumpPower, numJumps, duration, snapping);
        }

        // Follows the path from the current position through the waypoints at constant speed. CubicBezier waypoints
        // come in threes: waypoint, control point leaving the previous point, control point arriving at the waypoint.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathMode is never read. In DOTween it only sets the LookAt orientation, so it makes
            // a difference there only with SetLookAt.
            List<Vector3> samples = new List<Vector3>();
            List<float> lengths = new List<float>();
            ValueTween<float> t = new ValueTween<float>(() => 0f, p => target.position = PathPoint(samples, lengths, p), 1f, duration, DOTween.LerpFloat, DOTween.DistanceFloat);
            t.onStartup = () => SamplePath(target.position, path, pathType, Mathf.Max(1, resolution), samples, lengths);
            t.target = target;
            return DOTween.Add(t);
        }

        // Shakes the local position in the XY plane about where it started, fading out and ending back there.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            List<Vector3> offsets = new List<Vector3>();
            ValueTween<float> t = new ValueTween<float>(() => 0f, p =>
            {
                float f = p * (offsets.Count - 1);
                int i = Mathf.Min((int)f, offsets.Count - 2);
                Vector3 v = start + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], f - i);
                target.localPosition = snapping ? Snap(v) : v;
            }, 1f, duration, DOTween.LerpFloat, DOTween.DistanceFloat);
            t.onStartup = () =>
            {
                start = target.localPosition;
                int shakes = Mathf.Max(2, (int)(vibrato * duration));
                float angle = Random.Range(0f, 360f);
                offsets.Add(Vector3.zero);
                for (int i = 0; i < shakes; i++)
                {
                    float radians = angle * Mathf.Deg2Rad;
                    offsets.Add(new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f) * strength * (1f - (float)i / shakes));
                    angle += 180f + Random.Range(-randomness, randomness);
                }
                offsets.Add(Vector3.zero);
            };
            t.ease = Ease.Linear;
            t.target = target;
            return DOTween.Add(t);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.SetPaused(target, true);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.SetPaused(target, false);
        }

        internal static Tweener Float(Object target, System.Func<float> getter, System.Action<float> setter, float endValue, float duration)
        {
            ValueTween<float> t = new ValueTween<float>(getter, setter, endValue, duration, DOTween.LerpFloat, DOTween.DistanceFloat);
            t.target = target;
            return DOTween.Add(t);
        }

        static Tweener Axis(Transform target, System.Func<float> getter, System.Action<float> setter, float endValue, float duration, bool snapping)
        {
            return Float(target, getter, snapping ? (x => setter(Mathf.Round(x))) : setter, endValue, duration);
        }

        static Tweener Vector(Transform target, System.Func<Vector3> getter, System.Action<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            ValueTween<Vector3> t = new ValueTween<Vector3>(getter, snapping ? (v => setter(Snap(v))) : setter, endValue, duration, Vector3.LerpUnclamped, Vector3.Distance);
            t.target = target;
            return DOTween.Add(t);
        }

        static Vector3 Snap(Vector3 v)
        {
            return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
        }

        // Fast: the shortest way on each axis; FastBeyond360: straight from the current angles to the given ones,
        // whole turns included; LocalAxisAdd: turns by endValue about the local axes.
        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            ValueTween<Vector3> t;
            if (mode == RotateMode.LocalAxisAdd)
            {
                Quaternion from = Quaternion.identity;
                t = new ValueTween<Vector3>(() => Vector3.zero, v =>
                {
                    if (local) target.localRotation = from * Quaternion.Euler(v);
                    else target.rotation = from * Quaternion.Euler(v);
                }, endValue, duration, Vector3.LerpUnclamped, Vector3.Distance);
                t.onStartup = () => from = local ? target.localRotation : target.rotation;
            }
            else
            {
                // Every mode but LocalAxisAdd ends at endValue as absolute angles. None turns
                // about the world axes as DOTween's WorldAxisAdd does.
                t = new ValueTween<Vector3>(() => local ? target.localEulerAngles : target.eulerAngles, v =>
                {
                    if (local) target.localRotation = Quaternion.Euler(v);
                    else target.rotation = Quaternion.Euler(v);
                }, endValue, duration, Vector3.LerpUnclamped, Vector3.Distance);
                if (mode == RotateMode.Fast)
                {
                    t.endFromStart = (s, e) => new Vector3(s.x + Mathf.DeltaAngle(s.x, e.x), s.y + Mathf.DeltaAngle(s.y, e.y), s.z + Mathf.DeltaAngle(s.z, e.z));
                }
            }
            t.target = target;
            return DOTween.Add(t);
        }

        static Sequence Jump(Transform target, bool local, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            int jumps = Mathf.Max(1, numJumps);
            Vector3 start = Vector3.zero;
            ValueTween<float> hop = new ValueTween<float>(() => 0f, p =>
            {
                Vector3 v = p == 1f ? endValue : Vector3.LerpUnclamped(start, endValue, p);
                float f = p * jumps - Mathf.Floor(p * jumps);
                v.y += jumpPower * 4f * f * (1f - f);
                if (snapping) v = Snap(v);
                if (local) target.localPosition = v;
                else target.position = v;
            }, 1f, duration, DOTween.LerpFloat, DOTween.DistanceFloat);
            hop.onStartup = () => start = local ? target.localPosition : target.position;
            hop.ease = Ease.Linear;
            Sequence s = DOTween.Sequence().Append(hop);
            s.target = target;
            return s;
        }

        static void SamplePath(Vector3 start, Vector3[] path, PathType type, int resolution, List<Vector3> samples, List<float> lengths)
        {
            samples.Clear();
            lengths.Clear();
            samples.Add(start);
            if (type == PathType.CubicBezier)
            {
                Vector3 from = start;
                for (int w = 0; w + 2 < path.Length; w += 3)
                {
                    Vector3 to = path[w], c1 = path[w + 1], c2 = path[w + 2];
                    for (int i = 1; i < resolution; i++)
                    {
                        float u = (float)i / resolution, r = 1f - u;
                        samples.Add(r * r * r * from + 3f * r * r * u * c1 + 3f * r * u * u * c2 + u * u * u * to);
                    }
                    samples.Add(to);
                    from = to;
                }
            }
            else
            {
                List<Vector3> points = new List<Vector3> { start };
                foreach (Vector3 p in path)
                {
                    if (p != points[points.Count - 1]) points.Add(p);
                }
                for (int k = 0; k + 1 < points.Count; k++)
                {
                    if (type == PathType.Linear)
                    {
                        samples.Add(points[k + 1]);
                        continue;
                    }
                    Vector3 p0 = points[Mathf.Max(k - 1, 0)], p1 = points[k], p2 = points[k + 1], p3 = points[Mathf.Min(k + 2, points.Count - 1)];
                    for (int i = 1; i < resolution; i++)
                    {
                        float u = (float)i / resolution;
                        samples.Add(0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u)));
                    }
                    samples.Add(p2);
                }
            }
            float total = 0f;
            lengths.Add(0f);
            for (int i = 1; i < samples.Count; i++)
            {
                total += Vector3.Distance(samples[i - 1], samples[i]);
                lengths.Add(total);
            }
        }

        static Vector3 PathPoint(List<Vector3> samples, List<float> lengths, float p)
        {
            float total = lengths[lengths.Count - 1];
            if (p >= 1f || total <= 0f) return samples[samples.Count - 1];
            float d = Mathf.Clamp01(p) * total;
            int i = 1;
            while (i < samples.Count - 1 && lengths[i] < d) i++;
            float segment = lengths[i] - lengths[i - 1];
            return segment > 0f ? Vector3.Lerp(samples[i - 1], samples[i], (d - lengths[i - 1]) / segment) : samples[i];
        }
    }
}
