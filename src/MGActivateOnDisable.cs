/*
 * Turns on every listed object when this component is disabled, skipping null entries.
 */
using UnityEngine;

public class MGActivateOnDisable : MonoBehaviour {
    public GameObject[] objs;

    void OnDisable() {
        foreach(GameObject go in objs) {
            if(go != null) {
                go.SetActive(true);
            }
        }
    }
}
