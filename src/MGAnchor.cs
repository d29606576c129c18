/*
 * Holds the object's local position at anchorPosition in every LateUpdate, undoing any move made
 * earlier in the frame; an anchor left at zero is taken from the local position at Awake.
 */
using UnityEngine;

public class MGAnchor : MonoBehaviour {
    public Vector3 anchorPosition;

    void Awake() {
        if(anchorPosition == default(Vector3)) {
            anchorPosition = transform.localPosition;
        }
    }

    void LateUpdate() {
        if(transform.localPosition != anchorPosition) {
            transform.localPosition = anchorPosition;
        }
    }
}
