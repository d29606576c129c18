using UnityEngine;
using DG.Tweening;

/// <summary>
/// line renderer and its collider should work together
/// </summary>
public class MGLineRendererGroup : MonoBehaviour {
    public LineRenderer[] lrs;
    public Collider2D[] cols;
    public float colEnableWidth;
    public float width;
    /// <summary>
    /// Last applied width, used to skip work when width is unchanged.
    /// </summary>
    float _width;

    // Update is called once per frame
    void Update()
    {
        if (width != _width) UpdateProperties();
    }

    public void UpdateProperties() {
        foreach (var lr in lrs) {
            lr.widthMultiplier = width;
        }
        if (cols.Length > 0) 
            foreach (var col in cols) {
                // Colliders turn on only at or above colEnableWidth, so thin lines do no hit.
                col.enabled = width >= colEnableWidth;
            }

        _width = width;
    }



}
