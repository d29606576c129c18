/*
 * Builds line segments joining consecutive map nodes from the Setup context menu: lines built
 * earlier are destroyed, then one linePrefab per neighboring pair is parented here, placed at the
 * first node raised by offsetY, turned toward the second, and stretched to span the gap.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

public class MGSetupMapLine : MonoBehaviour {

    public Transform[] nodes;
    public float defaultWidth = 32;
    public float offsetY;
    public GameObject linePrefab;
    [ReadOnly]
    public List<Transform> lines = new List<Transform> ();

    [ContextMenu ("Setup")]
    public void Setup ()
    {
        if (lines.Count > 0) {
            // delete all first
            foreach (Transform line in lines) {
                DestroyImmediate (line.gameObject);
            }
            lines.Clear ();
        }
        // Fewer than two nodes give no lines; n nodes give n - 1.
        for (int a = 1; a < nodes.Length; a++) {
            GameObject line = CreateLine (nodes[a - 1].position, nodes[a].position);
            line.name = "Line " + (a - 1) + "-" + a;
        }
    }

    GameObject CreateLine (Vector3 from, Vector3 to)
    {
        Transform line = Instantiate (linePrefab).GetComponent<Transform> ();
        line.SetParent (transform);
        line.position = from + Vector3.up * offsetY;
        // Turns the line's Y axis, which the scale below stretches, toward the next node.
        line.rotation = Quaternion.LookRotation (Vector3.forward, to - from);
        // Scale is distance over defaultWidth: nodes 96 units apart with the default 32 give a Y
        // scale of 3.
        line.localScale = new Vector3 (1, (from - to).magnitude / defaultWidth, 1);
        lines.Add (line);
        return line.gameObject;
    }
}
