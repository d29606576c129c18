/*
 * Mirrors the object horizontally on enable when it sits at a negative world x.
 */
using UnityEngine;

public class MGFlipOnNegX : MonoBehaviour {
    void OnEnable() {
        transform.localScale = new Vector3(transform.position.x < 0 ? -1 : 1, 1, 1);
    }
}
