/*
 * Keeps MGJetSpawner.instance.jetTargets in step with which targets are enabled, but only
 * registers or unregisters when a spawner instance already exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGJetTarget : MonoBehaviour {
    public int priority;
    void OnEnable() {
        if (MGJetSpawner.instance != null) {
            MGJetSpawner.instance.jetTargets.Add(this);
        }
    }

    private void OnDisable() {
        if (MGJetSpawner.instance != null) {
            MGJetSpawner.instance.jetTargets.Remove(this); 
        }
    }

}
