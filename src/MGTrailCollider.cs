/*
 * On each physics step, box-casts along the segments of a trail renderer and reports the colliders
 * hit, one hit per collider, through onCollide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Timers;

public class MGTrailCollider : MonoBehaviour
{
    public TrailRenderer tr;
    List<RaycastHit2D> hits = new List<RaycastHit2D>();
    public System.Action<RaycastHit2D[]> onCollide;

    public int maxPoints = 100;
    public float width = 1;

    Vector3[] points;
    Vector2 size;
    public int count;

    public LayerMask layer;
    public ParticleSystem psHit;

    void OnEnable()
    {
        Init();
    }

    void Init()
    {
        if (tr == null)
            tr = GetComponent<TrailRenderer>();
        // Positions beyond maxPoints are not read; the buffer and box size are rebuilt on every
        // enable.
        points = new Vector3[maxPoints];
        size = new Vector2(width, width);
    }

    void FixedUpdate()
    {
        Test();
    }

    public void Test()
    {
        // GetPositions fills the buffer and returns how many positions it wrote.
        count = tr.GetPositions(points);

        if (count < 2) return;

        hits.Clear();
        for (int i = 1; i < count; i++)
        {
            RaycastHit2D[] resultHits;

            Vector2 dir = points[i - 1] - points[i];
            
            // Sweeps a width-by-width box from each point back to the previous one, over the
            // segment's length, on the given layers.
            resultHits = Physics2D.BoxCastAll(points[i], size, 0, dir, dir.magnitude, layer.value);

            if (resultHits.Length > 0)
                foreach (var h in resultHits)
                    hits.Add(h);
        }

        if (hits.Count > 0)
        {
            // Groups hits by collider and keeps the first hit for each.
            OnCollide(hits.GroupBy(h => h.collider).Select(g => g.First()).ToArray());
        }
    }

    void OnCollide(RaycastHit2D[] rcHits)
    {
        // The hit particles play only when two or more distinct colliders are hit, and the single
        // system is moved to each hit point in turn.
        if (psHit != null && rcHits.Length > 1)
            foreach (var h in rcHits)
            {
                psHit.transform.position = h.point;
                psHit.Play();
            }

        onCollide?.Invoke(rcHits);
    }
}
