/*
 * Deactivates each listed child whose world y leaves the range minY to maxY and reactivates it
 * when it returns. The check runs only in physics steps where this object's own y has changed.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class MGHideChildrenOffScreen : MonoBehaviour {
    public float maxY = 20;
    public float minY = -20;
    public Transform[] children;

    float lastY;
    Transform mTransform;

    void Awake() {
        mTransform = transform;
    }

    void FixedUpdate() {
        if (lastY != mTransform.position.y) {
            Check();
        }
        // lastY starts at 0, so an object resting at y = 0 gets no check until it moves or Check
        // is called.
        lastY = mTransform.position.y;
    }

    public void Check() {
        foreach (Transform child in children) {
            if (child.position.y < minY || child.position.y > maxY) {
                if (child.gameObject.activeSelf) {
                    child.gameObject.SetActive(false);
                }
            }
            else if (!child.gameObject.activeSelf) {
                child.gameObject.SetActive(true);
            }
        }
    }
}
