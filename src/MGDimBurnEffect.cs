/*
 * Sets the alpha of the burning particle effect on each child module of the enclosing
 * MGBossController_OLD. The boss is looked up on the first Dim call and then cached; only the
 * start colour's alpha changes, and its RGB is kept.
 */
using UnityEngine;

public class MGDimBurnEffect : MonoBehaviour {
    
    public float alpha;
    private MGBossController_OLD boss;
    
    public void Dim() {
        if (boss == null) {
            boss = gameObject.GetComponentInParent<MGBossController_OLD>();
        }
        if (boss != null) {
            foreach (MGBaseModule m in boss.childModules) {
                if (m == null || m.effectBurning == null) {
                    continue;
                }
                ParticleSystem.MainModule main = m.effectBurning.main;
                Color startColor = main.startColor.color;
                startColor.a = alpha;
                main.startColor = startColor;
            }
        }
    }
}
