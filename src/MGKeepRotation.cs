/*
 * Holds a transform at identity world rotation, set at Start and again every LateUpdate so it
 * overrides parent motion, and can force world scale to one on enable or every frame.
 */
using UnityEngine;

// handy for bullets and other transform that you need to maintain their rotations 
public class MGKeepRotation : MonoBehaviour {

    Quaternion _oriRot = Quaternion.Euler(Vector3.zero);
    public bool resetScale;
    public bool keepScale;

    private void OnEnable() {
        if (resetScale) Scale();
    }

    void Start() {
        Align();
    }

    void LateUpdate() {
        Align();
        if (keepScale) {
            Scale();
        }
    }

    [ContextMenu("Align")]
    public void Align() {
        transform.rotation = _oriRot;
    }

    [ContextMenu("Reset Scale")]
    public void Scale() {
        if (transform.lossyScale != Vector3.one) transform.SetLossyScale(Vector3.one);
    }
}
