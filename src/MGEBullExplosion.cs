/*
 * Fires an explosion's follow-up pattern, sound and particles, then hides or despawns itself.
 * Successive explosions that share an explosionId turn by explosionRotateStep through the static
 * currentRotation map, which every instance shares.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGEBullExplosion : MonoBehaviour {

    public static Dictionary<string, float> currentRotation = new Dictionary<string, float>();
    
    public bool useDespawn;

    [Tooltip("Rotation degrees to add after each shot.")]
    public float explosionRotateStep;
    [Tooltip("Must not be null or empty for rotation step to work.")]
    public string explosionId;
    public ParticleSystem ps;
    public AudioSource aSrc;
    public UbhShotCtrl_OLD ctrl;
    public UbhBaseShot_OLD shot;
    public float disableDelay;
    public MGEBull owner;
    private float shotOriSpeed;

    private IEnumerator DelayDisable() {
        yield return new WaitForSeconds(disableDelay);
        if (useDespawn) {
            PoolUtils.Despawn(transform);
        } else {
            gameObject.SetActive(false);
        }
    }

    public void Explode() {
        if (explosionRotateStep != 0 && !string.IsNullOrEmpty(explosionId)) {
            float cRotZ = 0;
            // The first explosion for an id uses 0 degrees and each later one adds the step, e.g.
            // a step of 15 gives 0, 15, 30.
            if (currentRotation.ContainsKey(explosionId)) {
                cRotZ = currentRotation[explosionId];
                cRotZ += explosionRotateStep;
            }
            currentRotation.AddOrSet(explosionId, cRotZ);
            transform.rotation = Quaternion.Euler(0, 0, cRotZ);
        }
        if (ctrl != null) {
            ctrl.StartShotRoutine();
        } else if (shot != null) {
            // The base speed is captured once, so the owner's multiplier always scales the
            // original: base 4 with multiplier 1.5 gives 6 each time, not 6 and then 9.
            if (shotOriSpeed == 0) {
                shotOriSpeed = shot._BulletSpeed;
            }
            // Reads owner, which MGEBull sets just before calling Explode.
            shot._BulletSpeed = shotOriSpeed * owner.speedMult;
            if (owner.expBullNumOverride > 0) {
                // The override is written onto the shot and isn't restored, so later explosions
                // using this shot keep that count.
                shot._BulletNum = owner.expBullNumOverride;
            }
            shot.Shot();
        }
        if (aSrc != null) {
            aSrc.Play();
        }
        if (ps != null) {
            ps.Play(true);
        }
        // A delay of zero or less hides the object at once; otherwise DelayDisable hides or
        // despawns it later.
        if (disableDelay > 0) {
            StartCoroutine(DelayDisable());
        } else {
            gameObject.SetActive(false);
        }
    }
}
