/*
 * Draws a jagged bolt on a LineRenderer: Setup places segments + 1 points evenly from start to end
 * and pushes each inner point sideways by a random amount up to jitter, so the ends stay put and
 * each call gives a new shape.
 */
using UnityEngine;

/// <summary>
/// A lightning bolt drawn between two points.
/// </summary>
public class ThunderEffect : MonoBehaviour
{
    public GameObject m_StartObject;
    public GameObject m_EndObject;
    public LineRenderer line;
    public int segments = 8;
    public float jitter = 0.3f;

    void Awake()
    {
        if (line == null)
        {
            line = GetComponent<LineRenderer>();
        }
    }

    public void Setup(Vector3 start, Vector3 end)
    {
        if (line == null)
        {
            return;
        }
        line.positionCount = segments + 1;
        // Perpendicular to the bolt in the XY plane; it is zero when start equals end.
        Vector3 side = Vector3.Cross(end - start, Vector3.forward).normalized;
        for (int i = 0; i <= segments; i++)
        {
            Vector3 pos = Vector3.Lerp(start, end, (float)i / segments);
            if (i > 0 && i < segments)
            {
                pos += side * Random.Range(-jitter, jitter);
            }
            line.SetPosition(i, pos);
        }
    }
}
