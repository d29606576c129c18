/*
 * Each time the object is enabled, resets its module: health becomes a share of maxHp, the hit box
 * and life come back when that is positive, burning references can be cleared, and a shield
 * generator is re-listed with its parent boss controller.
 */
using UnityEngine;

public class MGSetHealthOnEnable : MonoBehaviour {

    public MGBaseModule module;
    [Range(0, 1)]
    public float targetHealthPerc = 1;

    public bool removeBurning;

    void OnEnable ()
    {
        // auto assigns
        if (module == null) {
            module = GetComponent<MGBaseModule>();
        }

        // enforce init
        if (module != null) {
            // With targetHealthPerc 0.5 and maxHp 200, health becomes 100; at 0 the hit box and
            // isDead are left as they were.
            module.health = targetHealthPerc * module.maxHp;
            if (module.health > 0) {
                module.hitBox.enabled = true;
                module.isDead = false;
            }
            if (removeBurning) {
                module.effectBurning = null;
                module.prefabBurning = null;
            }
            // Join into parent module's shield generator
            if (module.isShieldGen) {
                // The Contains check stops repeated enables from listing the module twice.
                if (!module.parentBossController.shieldGens.Contains (module)) {
                    module.parentBossController.shieldGens.Add (module);
                }
            }
        }
    }
}
