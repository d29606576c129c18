/*
 * Copies the point transforms' positions into the line renderer every frame, including in the
 * editor, so the line follows its points.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MG_Evolve4_ArrowString : MonoBehaviour {
    public bool isEnabled;

    public Transform[] points = new Transform[3];

    public LineRenderer line;

    private Vector3[] poses = new Vector3[3];
    void Update() {
        if (line == null) return;
        for (int i = 0; i < points.Length; i++) {
            poses[i] = points[i].position;
        }

        line.SetPositions(poses);
    }
}
