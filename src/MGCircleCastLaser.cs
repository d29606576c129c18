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
    RaycastHit2D[] hits;

    void Update()
    {
        // CircleCastNonAlloc writes into the hits buffer, so the array must be allocated with a
        // capacity before this runs.
        int hitCount = Physics2D.CircleCastNonAlloc(transform.position, width / 2f, transform.up, hits, length, targetLayers);
        bool hasHit = hits.Length > 0;
    }
}
