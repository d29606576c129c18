/*
 * Registers its impact type with MGEffectManager while enabled and removes it when disabled.
 */
using UnityEngine;

public class MGImpactEffect : MonoBehaviour {
    public ImpactType iType;

    void OnEnable() {
        MGEffectManager.AddImpact(iType);
    }

    void OnDisable() {
        MGEffectManager.RemoveImpact(iType);
    }
}
