/*
 * Flies an enemy jet with simple steering physics. Each frame after launch, it turns toward its
 * target, fires while within firingAngle degrees of facing it once fireEnabled is set, and adds
 * thrust along its up axis into a velocity capped at maxSpeed. Spawn picks a target, a random top
 * speed and a start position. A plane coming from outside appears at spawnY and launches after a
 * random delay; otherwise it launches in place. OnGetOutScreen respawns the plane, and disabling
 * removes it from its spawner's list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGJetPlane : MonoBehaviour {
    public Transform target;
    public Enemy enemy;
    public MGJetSpawner spawner;
    public UbhShotCtrl_OLD shotCtrl;
    public Vector2 boundaryOffset = new Vector2(0, 0);
    public float spawnY = 8;
    private float spawnRangeX = 5;
    public float fireDelay = 1;
    public float firingAngle = 20;
    private float[] launchDelay = new float[] { 2, 4 };

    public float maxThrust = 5;
    public float[] maxSpeedRange = new float[] { 4, 6 };
    /// <summary>
    /// This is rolled from maxSpeedRange on each Spawn, and the velocity setter clamps every
    /// assignment to it.
    /// </summary>
    private float maxSpeed = 4;

    public float snapTurnDegrees = 30;
    public float snapTurnRate = 60;
    public float normalTurnRate = 1.5f;

                bool fireEnabled;
    bool gotInScreen;
    bool isLaunched;
    bool isFiring;

    [HideInInspector]
    public float angleOffset;

    public GameObject prefabBullet;
    private float curThrust;
    private Quaternion targetRota;
    private Vector3 _velocity;
    public Vector3 velocity { 
        get => _velocity; 
        set => _velocity = Vector3.ClampMagnitude(value, maxSpeed); 
    }
    private Vector3 turnTargetPos;

    void Update() {
        if (!isLaunched) {
            return;
        }
        TurnToward(target.position);
        // The angle tested here is the one from the previous frame, since angleOffset is refreshed
        // below.
        if (angleOffset < firingAngle && fireEnabled) {
            ActivateWeapon(true);
        }
        else {
            ActivateWeapon(false);
        }

        // Turning
        angleOffset = Vector2.Angle(transform.up, turnTargetPos - transform.position);
        if (transform.rotation != targetRota) {
            // Within snapTurnDegrees the turn runs at a fixed snapTurnRate degrees per second.
            // Further off, each frame closes a Time.deltaTime × normalTurnRate share of the
            // remaining gap.
            if (angleOffset < snapTurnDegrees) {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRota, Time.deltaTime * snapTurnRate);
            }
            else {
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRota, Time.deltaTime * normalTurnRate);
            }
        }

        // Thrusting
        if (curThrust != 0) {
            // Thrust adds to velocity, not position, so at full thrust 5 the speed rises by 5 per
            // second until the clamp.
            AddForce(transform.up * curThrust * Time.deltaTime);
        }
        // Applying velocity
        transform.position += velocity * Time.deltaTime;
    }

    public void SetThrust(float thrustPerc) {
        // Input is clamped to -1..1 first, so with maxThrust 5, 0.5 gives 2.5 and 2 gives 5.
        curThrust = Mathf.Clamp(thrustPerc, -1, 1) * maxThrust;
    }

    private void AddForce(Vector3 force) {
        velocity += force;
    }

    public void TurnToward(Vector3 pos) {
        turnTargetPos = pos;
        // With forward fixed on Vector3.forward, LookRotation turns the plane within the 2D plane
        // so its up axis points at pos.
        targetRota = Quaternion.LookRotation(Vector3.forward, (pos - transform.position));
    }

    public void ActivateWeapon(bool isOn) {
        isFiring = isOn;
        if (isOn) {
            shotCtrl.StartShotRoutine();
        }
        else {
            shotCtrl.StopShotRoutine();
        }
    }

    /// <summary>
    /// When the spawner lists targets, this replaces target with one picked by MGUtils.RollChance,
    /// using each target's priority as its weight. Otherwise the current target stays.
    /// </summary>
    public void FindNewTarget() {
        if (spawner != null && spawner.jetTargets.Count > 0) {
            List<MGJetTarget> validTargets = new List<MGJetTarget>();
            foreach (MGJetTarget mgTarget in spawner.jetTargets) {
                validTargets.Add(mgTarget);
            }
            if (validTargets.Count > 0) {
                List<float> weights = new List<float>();
                foreach (MGJetTarget t in validTargets) {
                    weights.Add(t.priority);
                }

                int rollTarget = MGUtils.RollChance(weights.ToArray());
                target = validTargets[rollTarget].transform;
            }
        }
    }

    public void Spawn(Transform target, bool fromOutside = true) {
        this.target = target;
        // The passed target is only a fallback, since FindNewTarget overrides it when the spawner
        // has targets.
        FindNewTarget();
        maxSpeed = maxSpeedRange.GetRandomWithin();
        velocity = Vector3.zero;
        fireEnabled = false;
        if (fromOutside) {
            gotInScreen = false;
            // x is uniform within plus or minus spawnRangeX, here 5, and z is 0.
            transform.position = new Vector3(UnityEngine.Random.Range(-spawnRangeX, spawnRangeX), spawnY);
            StartCoroutine(DelayLaunch());
        }
        else {
            gotInScreen = true;
            // A plane spawned in place keeps its rotation and may fire immediately.
            Launch(false, false);
        }
    }

    IEnumerator DelayFire() {
        yield return new WaitForSeconds(fireDelay);
        fireEnabled = true;
    }

    IEnumerator DelayLaunch() {
        // isLaunched stays false during the wait, so Update does nothing until Launch runs.
        isLaunched = false;
        yield return new WaitForSeconds(launchDelay.GetRandomWithin());
        Launch();
    }

    public void Launch(bool snapRot = true, bool delayFire = true) {
        if (snapRot) {
            transform.rotation = Quaternion.LookRotation(Vector3.forward, target.position - transform.position);
        }
        SetThrust(1);
        isLaunched = true;
        if (delayFire) {
            StartCoroutine(DelayFire());
        }
        else {
            fireEnabled = true;
        }
    }

    public void OnGetOutScreen() {
        gotInScreen = false;
        Spawn(target);
    }

    public void OnGetInScreen() {
        gotInScreen = true;
    }

    void OnDisable() {
        if (spawner != null) {
            spawner.planes.Remove(this);
        }
    }

    void OnEnable() {
        velocity = Vector3.zero;
        fireEnabled = false;
    }
}
