// Stand-in for UnityEngine's Physics2D (Unity does not run here): each fixed step moves the Rigidbody2D bodies, finds touching circle/box colliders, pushes dynamic bodies apart (bouncing by their PhysicsMaterial2D) and sends the trigger and collision messages; casts and overlap queries.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;

        static readonly Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>(); // pair -> isTrigger

        static Physics2D()
        {
            EngineHost.FixedStepped += Simulate;
            EngineHost.Resetting += ResetState;
        }

        internal static void Ensure() { }

        static void ResetState()
        {
            contacts.Clear();
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = true;
        }

        // ---------------------------------------------------------------- queries

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return First(Cast(origin, Vector2.zero, 0f, direction, distance, layerMask));
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction)
        {
            return CircleCast(origin, radius, direction, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            return CircleCast(origin, radius, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return First(Cast(origin, Vector2.zero, radius, direction, distance, layerMask));
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, Vector2.zero, radius, direction, distance, layerMask).ToArray();
        }

        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = Cast(origin, Vector2.zero, radius, direction, distance, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++)
            {
                results[i] = hits[i];
            }
            return n;
        }

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            float rad = angle * Mathf.Deg2Rad;
            float c = Mathf.Abs(Mathf.Cos(rad)), s = Mathf.Abs(Mathf.Sin(rad));
            // A rotated cast box is widened to its axis-aligned bounds, and each target is widened
            // to its axis-aligned extent. Hits against rotated shapes can therefore come earlier,
            // or where Unity reports none. Unity sweeps the exact oriented box against the exact
            // collider shapes.
            Vector2 half = new Vector2(c * size.x + s * size.y, s * size.x + c * size.y) * 0.5f;
            return Cast(origin, half, 0f, direction, distance, layerMask).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Shape2D circle = Shape2D.Circle(point, radius);
            List<Collider2D> result = new List<Collider2D>();
            foreach (Collider2D col in LiveColliders())
            {
                if (QueryAccepts(col, layerMask) && Shape2D.Overlap(circle, col.GetShape(), out _, out _))
                {
                    result.Add(col);
                }
            }
            return result.ToArray();
        }

        static RaycastHit2D First(List<RaycastHit2D> hits)
        {
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        static bool QueryAccepts(Collider2D col, int layerMask)
        {
            return (layerMask & (1 << col.gameObject.layer)) != 0 && (queriesHitTriggers || !col.isTrigger);
        }

        // Sweeps a shape (axis-aligned half extents castHalf, rounded by castRadius; a ray when both are zero) and returns the hits nearest first.
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 castHalf, float castRadius, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
            if (distance < 0f)
            {
                distance = 0f;
            }
            bool isBox = castHalf.x > 0f || castHalf.y > 0f;
            foreach (Collider2D col in LiveColliders())
            {
                if (!QueryAccepts(col, layerMask))
                {
                    continue;
                }
                Shape2D target = col.GetShape();
                Shape2D swept;
                if (isBox)
                {
                    // The cast box against the target's axis-aligned extent.
                    Vector2 ext = target.AabbHalf() - new Vector2(target.radius, target.radius);
                    swept = new Shape2D { center = target.center, axisX = Vector2.right, half = ext + castHalf, radius = target.radius };
                }
                else
                {
                    swept = target;
                    swept.radius += castRadius;
                }
                Vector2 o = swept.ToLocal(origin);
                Vector2 d = swept.ToLocalDir(dir);
                if (!Shape2D.RayRounded(o, d, swept.half, swept.radius, distance, out float t, out Vector2 nLocal))
                {
                    continue;
                }
                Vector2 normal = t > 0f ? swept.ToWorldDir(nLocal) : -dir;
                Vector2 centroid = origin + dir * t;
                Vector2 point;
                if (!isBox && castRadius <= 0f)
                {
                    point = centroid;
                }
                else if (!isBox && t > 0f)
                {
                    point = centroid - normal * castRadius;
                }
                else
                {
                    point = target.ClosestPoint(centroid);
                }
                RaycastHit2D hit = new RaycastHit2D();
                hit.m_Collider = col;
                hit.m_Point = point;
                hit.m_Centroid = centroid;
                hit.m_Normal = normal;
                hit.m_Distance = t;
                hit.m_Fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : t / distance;
                hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // ---------------------------------------------------------------- simulation

        static List<Collider2D> LiveColliders()
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D col in Object.FindObjectsOfType<Collider2D>())
            {
                if (IsLive(col))
                {
                    live.Add(col);
                }
            }
            return live;
        }

        static bool IsLive(Collider2D col)
        {
            if (col == null || !col.enabled || !col.gameObject.activeInHierarchy)
            {
                return false;
            }
            Rigidbody2D rb = col.attachedRigidbody;
            return rb == null || rb.simulated;
        }

        static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (rb.simulated && rb.gameObject.activeInHierarchy)
                {
                    rb.Integrate(dt);
                }
            }

            // Broad phase: sweep over x.
            List<Collider2D> cols = LiveColliders();
            int n = cols.Count;
            Shape2D[] shapes = new Shape2D[n];
            Rigidbody2D[] bodies = new Rigidbody2D[n];
            int[] order = new int[n];
            float[] minX = new float[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = cols[i].GetShape();
                bodies[i] = cols[i].attachedRigidbody;
                order[i] = i;
                minX[i] = shapes[i].center.x - shapes[i].AabbHalf().x;
            }
            Array.Sort(minX, order);

            Dictionary<Pair, bool> now = new Dictionary<Pair, bool>();
            List<Pair> found = new List<Pair>();
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                Vector2 hi = shapes[i].AabbHalf();
                float maxX = shapes[i].center.x + hi.x;
                for (int oj = oi + 1; oj < n && minX[oj] <= maxX; oj++)
                {
                    int j = order[oj];
                    Vector2 hj = shapes[j].AabbHalf();
                    if (Mathf.Abs(shapes[i].center.y - shapes[j].center.y) > hi.y + hj.y)
                    {
                        continue;
                    }
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ReferenceEquals(ra, rb)))
                    {
                        continue;
                    }
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    if (!trigger && !IsDynamic(ra) && !IsDynamic(rb))
                    {
                        continue;
                    }
                    if (!Shape2D.Overlap(shapes[i], shapes[j], out Vector2 normal, out float depth))
                    {
                        continue;
                    }
                    if (!trigger)
                    {
                        // Unity keeps the larger bounciness of the two.
                        Separate(ra, rb, normal, depth, Mathf.Max(cols[i].Bounciness(), cols[j].Bounciness()));
                    }
                    Pair p = new Pair(cols[i], cols[j]);
                    now[p] = trigger;
                    found.Add(p);
                }
            }

            List<KeyValuePair<Pair, bool>> ended = new List<KeyValuePair<Pair, bool>>();
            foreach (KeyValuePair<Pair, bool> kv in contacts)
            {
                if (!now.TryGetValue(kv.Key, out bool trig) || trig != kv.Value)
                {
                    ended.Add(kv);
                }
            }
            Dictionary<Pair, bool> previous = new Dictionary<Pair, bool>(contacts);
            contacts.Clear();
            foreach (KeyValuePair<Pair, bool> kv in now)
            {
                contacts[kv.Key] = kv.Value;
            }

            foreach (KeyValuePair<Pair, bool> kv in ended)
            {
                Dispatch(kv.Key, kv.Value, "Exit");
            }
            foreach (Pair p in found)
            {
                bool trigger = now[p];
                bool wasTouching = previous.TryGetValue(p, out bool prevTrig) && prevTrig == trigger;
                if (!IsLive(p.a) || !IsLive(p.b))
                {
                    // Disabled by an earlier callback in this step: it stops touching now.
                    contacts.Remove(p);
                    if (wasTouching)
                    {
                        Dispatch(p, trigger, "Exit");
                    }
                    continue;
                }
                Dispatch(p, trigger, wasTouching ? "Stay" : "Enter");
            }
        }

        static bool IsDynamic(Rigidbody2D rb)
        {
            return rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
        }

        static void Separate(Rigidbody2D ra, Rigidbody2D rb, Vector2 normal, float depth, float bounce)
        {
            bool da = IsDynamic(ra), db = IsDynamic(rb);
            // Two dynamic bodies split the overlap evenly whatever their masses, and the response
            // is a positional push-out. Unity's solver instead weights the response between the
            // bodies by their mass.
            float share = da && db ? 0.5f : 1f;
            if (da)
            {
                ra.PushOut(-normal, depth * share, bounce);
            }
            if (db)
            {
                rb.PushOut(normal, depth * share, bounce);
            }
        }

        static void Dispatch(Pair p, bool trigger, string phase)
        {
            if (trigger)
            {
                string msg = "OnTrigger" + phase + "2D";
                Send(p.a, msg, p.b);
                Send(p.b, msg, p.a);
            }
            else
            {
                string msg = "OnCollision" + phase + "2D";
                Send(p.a, msg, new Collision2D(p.a, p.b));
                Send(p.b, msg, new Collision2D(p.b, p.a));
            }
        }

        // The message goes to the collider's object and, if different, to its Rigidbody2D's object.
        static void Send(Collider2D self, string message, object arg)
        {
            if (self == null)
            {
                return;
            }
            GameObject go = self.gameObject;
            Rigidbody2D rb = self.attachedRigidbody;
            if (go != null && go.activeInHierarchy)
            {
                go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
            {
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D a;
            public readonly Collider2D b;

            public Pair(Collider2D a, Collider2D b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair o)
            {
                return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            }

            public override bool Equals(object obj) { return obj is Pair && Equals((Pair)obj); }

            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
        }
    }

    // A box (center, x axis, half extents) rounded by a radius; a circle has zero half extents.
    internal struct Shape2D
    {
        public Vector2 center;
        public Vector2 axisX;
        public Vector2 half;
        public float radius;

        public Vector2 AxisY { get { return new Vector2(-axisX.y, axisX.x); } }

        public static Shape2D Circle(Vector2 center, float radius)
        {
            return new Shape2D { center = center, axisX = Vector2.right, half = Vector2.zero, radius = radius };
        }

        public Vector2 ToLocal(Vector2 p)
        {
            Vector2 d = p - center;
            return new Vector2(Vector2.Dot(d, axisX), Vector2.Dot(d, AxisY));
        }

        public Vector2 ToLocalDir(Vector2 v) { return new Vector2(Vector2.Dot(v, axisX), Vector2.Dot(v, AxisY)); }

        public Vector2 ToWorldDir(Vector2 v) { return axisX * v.x + AxisY * v.y; }

        public Vector2 AabbHalf()
        {
            Vector2 ay = AxisY;
            return new Vector2(Mathf.Abs(axisX.x) * half.x + Mathf.Abs(ay.x) * half.y + radius,
                Mathf.Abs(axisX.y) * half.x + Mathf.Abs(ay.y) * half.y + radius);
        }

        public Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 l = ToLocal(p);
            Vector2 q = Clamp(l, half);
            Vector2 d = l - q;
            float m = d.magnitude;
            if (m <= radius)
            {
                return p;
            }
            q += d / m * radius;
            return center + ToWorldDir(q);
        }

        static Vector2 Clamp(Vector2 v, Vector2 h)
        {
            return new Vector2(Mathf.Clamp(v.x, -h.x, h.x), Mathf.Clamp(v.y, -h.y, h.y));
        }

        // True when a and b touch; normal points from a to b, depth is how far they overlap.
        public static bool Overlap(Shape2D a, Shape2D b, out Vector2 normal, out float depth)
        {
            if (a.half == Vector2.zero)
            {
                return PointOverlap(a.center, a.radius, b, out normal, out depth);
            }
            if (b.half == Vector2.zero)
            {
                bool hit = PointOverlap(b.center, b.radius, a, out normal, out depth);
                normal = -normal;
                return hit;
            }
            // Separating axes of two boxes.
            normal = Vector2.zero;
            depth = float.MaxValue;
            Vector2 delta = b.center - a.center;
            Vector2[] axes = { a.axisX, a.AxisY, b.axisX, b.AxisY };
            foreach (Vector2 axis in axes)
            {
                float ra = Project(a, axis), rb = Project(b, axis);
                float dist = Vector2.Dot(delta, axis);
                float overlap = ra + rb - Mathf.Abs(dist);
                if (overlap < 0f)
                {
                    return false;
                }
                if (overlap < depth)
                {
                    depth = overlap;
                    normal = dist < 0f ? -axis : axis;
                }
            }
            return true;
        }

        static float Project(Shape2D s, Vector2 axis)
        {
            return Mathf.Abs(Vector2.Dot(s.axisX, axis)) * s.half.x + Mathf.Abs(Vector2.Dot(s.AxisY, axis)) * s.half.y + s.radius;
        }

        // A circle (p, r) against shape s; normal points from the circle to s.
        static bool PointOverlap(Vector2 p, float r, Shape2D s, out Vector2 normal, out float depth)
        {
            Vector2 l = s.ToLocal(p);
            Vector2 q = Clamp(l, s.half);
            Vector2 d = l - q;
            float dist = d.magnitude;
            float reach = r + s.radius;
            normal = Vector2.zero;
            depth = 0f;
            if (dist > reach)
            {
                return false;
            }
            Vector2 outLocal;
            if (dist > 1e-6f)
            {
                outLocal = d / dist;
                depth = reach - dist;
            }
            else
            {
                float px = s.half.x - Mathf.Abs(l.x), py = s.half.y - Mathf.Abs(l.y);
                if (px < py)
                {
                    outLocal = new Vector2(l.x < 0f ? -1f : 1f, 0f);
                    depth = px + reach;
                }
                else
                {
                    outLocal = new Vector2(0f, l.y < 0f ? -1f : 1f);
                    depth = py + reach;
                }
            }
            normal = -s.ToWorldDir(outLocal);
            return true;
        }

        // Ray o + d t (d unit or zero, local space) against a box of half extents h rounded by r: entry t in [0, maxDist] and the local normal.
        public static bool RayRounded(Vector2 o, Vector2 d, Vector2 h, float r, float maxDist, out float t, out Vector2 n)
        {
            t = 0f;
            n = -d;
            Vector2 q = Clamp(o, h);
            if ((o - q).sqrMagnitude <= r * r)
            {
                return true;
            }
            if (d == Vector2.zero)
            {
                return false;
            }
            float best = float.MaxValue;
            Vector2 bestN = Vector2.zero;
            if (h.x > 0f || h.y > 0f)
            {
                TrySlab(o, d, new Vector2(h.x + r, h.y), ref best, ref bestN);
                if (r > 0f)
                {
                    TrySlab(o, d, new Vector2(h.x, h.y + r), ref best, ref bestN);
                }
            }
            if (r > 0f)
            {
                int corners = h == Vector2.zero ? 1 : 4;
                for (int k = 0; k < corners; k++)
                {
                    Vector2 corner = new Vector2((k & 1) == 0 ? -h.x : h.x, (k & 2) == 0 ? -h.y : h.y);
                    if (RayCircle(o - corner, d, r, out float tc) && tc < best)
                    {
                        best = tc;
                        bestN = (o + d * tc - corner) / r;
                    }
                }
            }
            if (best > maxDist)
            {
                return false;
            }
            t = best;
            n = bestN;
            return true;
        }

        static void TrySlab(Vector2 o, Vector2 d, Vector2 e, ref float best, ref Vector2 bestN)
        {
            float tMin = float.MinValue, tMax = float.MaxValue;
            Vector2 nMin = Vector2.zero;
            for (int i = 0; i < 2; i++)
            {
                float oi = o[i], di = d[i], ei = e[i];
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (Mathf.Abs(oi) > ei)
                    {
                        return;
                    }
                    continue;
                }
                float t1 = (-ei - oi) / di, t2 = (ei - oi) / di;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    nMin = Vector2.zero;
                    nMin[i] = di > 0f ? -1f : 1f;
                }
                tMax = Mathf.Min(tMax, t2);
            }
            if (tMin <= tMax && tMin >= 0f && tMin < best)
            {
                best = tMin;
                bestN = nMin;
            }
        }

        static bool RayCircle(Vector2 o, Vector2 d, float r, out float t)
        {
            t = 0f;
            float b = Vector2.Dot(o, d);
            float c = o.sqrMagnitude - r * r;
            float disc = b * b - c;
            if (disc < 0f)
            {
                return false;
            }
            t = -b - Mathf.Sqrt(disc);
            return t >= 0f;
        }
    }
}
