/*
 * Controls a repair bot on a boss. After OnDoneIntro, a coroutine checks every three seconds for
 * the repairable child module lowest in hp percent. It switches to that module when none is
 * chosen, the chosen one is full, or the new one is more than 0.2 lower. FixedUpdate turns the
 * container toward the chosen module and sets the Working flag once it is within 5 degrees, or
 * eases back to the identity rotation. OnRepair heals the chosen module, and OnSelfRepair heals
 * the bot's own enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MGUFOBot : MonoBehaviour {

    public MGBoss_Disc disc;
    public Animator anim;
    public Enemy enemy;
    public MGBossController_OLD boss;
    public Transform container;

    public float repairHpPerSec = 400;

    const float REACH_ANGLE = 5f;
    const float HP_SWITCH_GAP = 0.2f;
    const float SWITCH_INTERVAL = 3f;

    MGBaseModule currentModule;
    MGBaseModule targetModule;
    WaitForSeconds switchWait = new WaitForSeconds(SWITCH_INTERVAL);

    float rotSpeed = 2f;

    /// <summary>
    /// A module can be repaired only when it is alive, below its max hp and not part of the disc's
    /// current shot set.
    /// </summary>
    bool IsModuleRepairable(MGBaseModule module) {
        bool result = true;
        if(module.isDead || module.hp >= module.maxHp) {
            result = false;
        } else {
            MGBossShotSet set = disc.GetCurrentShotSet();
            if(set != null) {
                if(set.modules.Contains(module)) {
                    result = false;
                }
            }
        }
        return result;
    }

    void FixedUpdate() {
        if(currentModule != null) {
            if(!IsModuleRepairable(currentModule)) {
                currentModule = null;
            }
        }

        if(currentModule != null && currentModule.hp < currentModule.maxHp && !anim.GetBool("SelfRepair")) {
            // Within 5 degrees the container snaps onto the module's rotation and starts working;
            // farther off it turns at rotSpeed*90 = 180 degrees per second.
            if(Mathf.Abs(container.rotation.eulerAngles.z - currentModule.transform.rotation.eulerAngles.z) <= REACH_ANGLE) {
                container.rotation = currentModule.transform.rotation;
                anim.SetBool("Working", true);
            } else {
                container.rotation = Quaternion.RotateTowards(container.rotation, currentModule.transform.rotation, Time.fixedDeltaTime * rotSpeed * 90f);
                anim.SetBool("Working", false);
            }

        } else {
            // With no target, or during SelfRepair, the container eases back toward no rotation by
            // a fraction rotSpeed*fixedDeltaTime of the remaining turn each step.
            container.rotation = Quaternion.Lerp(container.rotation, Quaternion.identity, Time.fixedDeltaTime * rotSpeed);
            anim.SetBool("Working", false);
        }
    }

    public void OnRepair() {
        if(currentModule != null && currentModule.hp < currentModule.maxHp) {
            // Each call adds repairHpPerSec, clamped at max; a module at 3800 of 4000 reaches
            // 4000.
            currentModule.health = Mathf.Clamp(currentModule.hp + repairHpPerSec, 0, currentModule.maxHp);
        }
    }

    public void OnSelfRepair() {
        // Self-repair heals a third as much: 400 * 0.33 = 132 per call.
        enemy.health = Mathf.Clamp(enemy.hp + repairHpPerSec * 0.33f, 0, enemy.maxHp);
    }

    void OnEnable() {
    }

    IEnumerator CorSwitchCheck() {
        MGBaseModule module = GetModuleToRepair();
        if(module != null) {
            // With the chosen module at 0.7, a candidate at 0.45 takes over (0.45 < 0.5), while
            // one at 0.55 does not.
            if(currentModule == null || currentModule.hp >= currentModule.maxHp || module.hpPercent < currentModule.hpPercent - HP_SWITCH_GAP)   {
                currentModule = module;
            }
        }
        yield return switchWait;
        // Each pass starts a fresh coroutine after waiting, so the check repeats every three
        // seconds until coroutines on this object stop.
        StartCoroutine(CorSwitchCheck());   // Loop
    }

    public MGBaseModule GetModuleToRepair() {
        // With no boss, or a dead one, nothing is returned and CorSwitchCheck keeps its current
        // module.
        if(boss == null || boss.isDead) {
            return null;
        }
        MGBaseModule result = null;
        foreach(MGBaseModule module in boss.childModules) {
            if(module != null && !module.isDead && module.gameObject.activeInHierarchy) {
                // The repairable module lowest in hp is taken.
                if(IsModuleRepairable(module) && (result == null || module.hpPercent < result.hpPercent)) {
                    result = module;
                }
            }
        }
        return result;
    }

    public void OnDoneIntro() {
        StartCoroutine(CorSwitchCheck());
    }

}
