/*
 * Fires the onEnable event every time this component becomes enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class MGInvokeOnEnable : MonoBehaviour {
    public UnityEvent onEnable;

    void OnEnable() {
        if(onEnable != null) {
            onEnable.Invoke();
        }
    }
}
