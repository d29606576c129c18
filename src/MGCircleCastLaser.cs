/*
 * Each frame, sweeps a circle of radius width / 2 (0.5 for the default width of 1) along
 * transform.up for length units, against targetLayers only.
 */
using UnityEngine;

public class MGCircleCastLaser : MonoBehaviour
{
    [Tooltip("Laser's width.")]
    public float width = 1f;
    [Tooltip("Laser's length.")]
    public float length = 15f;
    [Tooltip("Targets' layers.")]
    public LayerMask targetLayers;
    [Tooltip("Laser's LineRenderer.")]
    public LineRenderer line;
    RaycastHit2D[] hits = new RaycastHit2D[10];

    void Update()
    {
        // CircleCastNonAlloc writes into the hits buffer, up to its capacity of 10 targets.
        int hitCount = Physics2D.CircleCastNonAlloc(transform.position, width / 2f, transform.up, hits, length, targetLayers);
        bool hasHit = hitCount > 0;
    }
}
