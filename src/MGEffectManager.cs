/*
 * Static per-ImpactType counters that cap how many impacts run at once, plus a shared
 * shield-disrupt particle effect. Init zeroes the counts for BulletImpact and DeadExplosion.
 * isMaxImpactCount compares the count with impactCountMax, and AddImpact and RemoveImpact adjust
 * it. Each lookup indexes the dictionaries directly, so a type missing from either dictionary
 * throws.
 */
using System.Collections.Generic;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class MGEffectManager {

    public static Dictionary<ImpactType, int> impactCount = new Dictionary<ImpactType, int>();
    public static Dictionary<ImpactType, int> impactCountMax = new Dictionary<ImpactType, int>();
    public static ParticleSystem psEnemyShieldDisrupt;

    public static void PlayShieldDisruptEffect(Vector3 pos) {
        psEnemyShieldDisrupt.transform.position = pos;
        psEnemyShieldDisrupt.Play(true);
    }

    public static void Init() {
        impactCount.Clear();
        impactCount[ImpactType.BulletImpact] = 0;
        impactCount[ImpactType.DeadExplosion] = 0;
        // The clear runs only when the dictionary is already empty, so limits already present
        // survive Init.
        if (impactCountMax == null || impactCountMax.Count == 0) {
            impactCountMax.Clear();
        }
        if (psEnemyShieldDisrupt == null) {
            // Created once from Resources and kept across later Init calls.
            psEnemyShieldDisrupt = GameObject.Instantiate(Resources.Load<GameObject>("MG/FxEnemyShieldDisrupt"))
                .GetComponent<ParticleSystem>();
        }
    }

    public static bool isMaxImpactCount(ImpactType iType) {
        return impactCount[iType] >= impactCountMax[iType];
    }
    
    public static void AddImpact(ImpactType iType) {
        impactCount[iType]++;
    }
    
    public static void RemoveImpact(ImpactType iType) {
        impactCount[iType]--;
    }
}
