// Stand-in for UnityEngine's TrailRenderer (Unity does not run here): records where its object has been each frame (points older than time drop off); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float minVertexDistance = 0.1f;
        public bool emitting = true;

        readonly List<Vector3> points = new List<Vector3>();
        readonly List<float> stamps = new List<float>();

        static TrailRenderer()
        {
            EngineHost.Updating += RecordAll;
        }

        public int positionCount { get { return points.Count; } }

        public void Clear()
        {
            points.Clear();
            stamps.Clear();
        }

        // Oldest point first.
        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, points.Count);
            points.CopyTo(0, positions, 0, n);
            return n;
        }

        static void RecordAll()
        {
            foreach (TrailRenderer tr in Object.FindObjectsOfType<TrailRenderer>())
            {
                if (tr.enabled)
                {
                    tr.Record();
                }
            }
        }

        void Record()
        {
            float now = Time.time;
            int old = 0;
            while (old < stamps.Count && now - stamps[old] > time)
            {
                old++;
            }
            points.RemoveRange(0, old);
            stamps.RemoveRange(0, old);
            Vector3 p = transform.position;
            if (emitting && (points.Count == 0 || (p - points[points.Count - 1]).magnitude >= minVertexDistance))
            {
                points.Add(p);
                stamps.Add(now);
            }
        }
    }
}
