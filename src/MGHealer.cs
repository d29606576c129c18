using UnityEngine;

/// <summary>
/// An enemy that repairs the most damaged module of targetShip. It picks a new target every 2
/// seconds and, while aiming its particle stream at that module, restores healingRate of the
/// module's maximum health per second.
/// </summary>
public class MGHealer : MGEnemy {
    public MGBossController_OLD targetShip;
    public Transform healingToolContainer;
    public ParticleSystem healingTool;
    private ParticleSystem.MainModule healingTool_main;
    public MGBaseModule targetModule;

    public float healingRate = 0.01f;
    private float acquireTargetDelay = 2;
    /// <summary>
    /// Starting below zero makes the first Update pick a target at once.
    /// </summary>
    private float curAcquireTargetDelay = -1;
    public bool isHealing;

    protected void Start() {
        healingTool_main = healingTool.main;
    }

    /// <summary>
    /// Returns the living module with the lowest health fraction, or null outside the Playing
    /// state. Modules at zero health are skipped. With shares of 50 of 100 and 20 of 80, the
    /// fractions 0.5 and 0.25 make the second module the target.
    /// </summary>
    public MGBaseModule AcquireTarget() {
        MGBaseModule target = null;
        if (targetShip != null && GameManager.state == GameManager.State.Playing) {
            float minHealthPerc = 0;
            foreach (MGBaseModule m in targetShip.childModules) {
                float healthPerc = m.parentHealthShare / m.maxHp;
                if (healthPerc > 0) {
                    if (minHealthPerc <= 0 || healthPerc < minHealthPerc) {
                        minHealthPerc = healthPerc;
                        target = m;
                    }
                }
            }
        }
        return target;
    }

    protected void Update() {
        base.Update();
        if (curAcquireTargetDelay > 0) {
            curAcquireTargetDelay -= Time.deltaTime;
        }
        else {
            curAcquireTargetDelay = acquireTargetDelay;
            targetModule = AcquireTarget();
        }
        if (targetModule != null) {
            if (targetModule.parentHealthShare < targetModule.maxHp) {
                // At 0.01 per second, a module with 200 max health gains 2 health per second,
                // clamped at its maximum.
                targetModule.parentHealthShare = Mathf.Clamp(targetModule.parentHealthShare + targetModule.maxHp * healingRate * Time.deltaTime, 0, targetModule.maxHp);
                StartHealing();
                healingToolContainer.rotation = Quaternion.Euler(0, 0, MGUtils.Get2DRotationToward(targetModule.transform.position, healingToolContainer.position));
                // Particle lifetime is 0.1 seconds per unit of distance, so a module 10 units away
                // gives 1 second.
                healingTool_main.startLifetime = (targetModule.transform.position - healingToolContainer.position).magnitude * 0.1f;
            }
            else {
                StopHealing();
            }
        }
        else {
            StopHealing();
        }
    }

    public void StartHealing() {
        if (!healingTool.isPlaying) {
            healingTool.Play();
        }
    }

    public void StopHealing() {
        if (healingTool.isPlaying) {
            healingTool.Stop();
        }
    }
}
