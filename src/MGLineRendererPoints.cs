/*
 * Copies each point's localPosition into the line renderer every frame through one reused buffer.
 */
using UnityEngine;
using DG.Tweening;

public class MGLineRendererPoints : MonoBehaviour {
    public Transform[] points;
    public LineRenderer lr;

    Vector3[] poses;

    private void Awake() {
        // The buffer is sized once here, so points must not change length after Awake.
        poses = new Vector3[points.Length];
    }

    // Update is called once per frame
    void Update() {
        UpdatePoints();
    }

    public void UpdatePoints() {
        for (int i = 0; i < points.Length; i++) {
            poses[i] = points[i].localPosition;
        }
        lr.SetPositions(poses);
    }



}
