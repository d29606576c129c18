/*
 * Deals laser damage along a 15-unit circle cast from this object's position toward its up
 * direction, against colliders in enemyLayer. Fire starts continuous firing: Update casts every
 * frame and scales damage by Time.deltaTime. FireSingleShot casts once and deals singleShotDamage
 * without setting isFiring. The damage to every hit is reduced by dmgSpreadMult, chosen by how
 * many colliders the cast hit.
 */
using UnityEngine;

public class MGLaser : MonoBehaviour {
    [Tooltip("Damage on single shot")]
    public float singleShotDamage;
    [Tooltip("Damage percentage on boss")]
    public float bossMult = 1;
    [Tooltip("Damage per second")]
    public float dps;
    [Tooltip("HP percentage per second")]
    public float hpPercPerSec;

    [Tooltip("Applies Burned on hit")]
    public float burnedDur;

    [Tooltip("Layer of enemies")]
    public LayerMask enemyLayer;

    public float castRadius = 1;
    [Tooltip("Multiplies with line.widthMultiplier")]
    public float castRadiusMult = .25f;

    [Tooltip("Multiplies with line.widthMultiplier")]
    public float muzzleSizeMult = 1f;

    [Tooltip("[1 target, 2 targets...] Damage spread multiplier.\n1 means damage will be spreaded fully.\nNumber of elements will decide maximum targets be spreaded on.\nWhen max number is exceeded, damage will no longer be further reduced.")]
    public float[] dmgSpreadMult = new float[] { 1f };
    float _spreadSsd;
    float _spreadDps;
    float _spreadDpps;
    int _spreadIndex;

    [Tooltip("Scales muzzle with Width parameter. Default muzzle scale should be 1.")]
    public bool scaleMuzzle;
    [Tooltip("Muzzle particle effect")]
    public ParticleSystem psMuzzle;
    public string impactId;

    [Tooltip("Default width must match size of 1")]
    public LineRenderer line;

    public Animator anim;

    public bool isFiring;
    public bool impactUsePool;

    RaycastHit2D[] hits;
    Enemy enemy;
    Stone stone;

    // Update is called once per frame
    void Update() {
        if (isFiring) {
            CastRay();
        }
    }

    public void Fire() {
        isFiring = true;
        // The cast radius follows the line's width: a widthMultiplier of 2 with castRadiusMult
        // 0.25 gives a radius of 0.5.
        castRadius = line.widthMultiplier * castRadiusMult;
        psMuzzle.Play(true);
        if (scaleMuzzle) psMuzzle.transform.localScale = Vector3.one * (line.widthMultiplier * muzzleSizeMult);
    }

    public void FireSingleShot() {
        if (psMuzzle != null) {
            psMuzzle.Play(true);
            if (scaleMuzzle && line != null) psMuzzle.transform.localScale = Vector3.one * (line.widthMultiplier * muzzleSizeMult);
        }
        CastRay(true);
    }

    /// <summary>
    /// Sets beam width, damage rates and burn duration in one call before starting, and recomputes
    /// the radius from the new width.
    /// </summary>
    public void Fire(float dps, float width = 1, float burnDur = 0, float hpPercPerSec = 0) {
        isFiring = true;
        line.widthMultiplier = width;
        this.dps = dps;
        this.hpPercPerSec = hpPercPerSec;
        castRadius = line.widthMultiplier * castRadiusMult;
        burnedDur = burnDur;
        psMuzzle.Play(true);
        if (scaleMuzzle) psMuzzle.transform.localScale = Vector3.one * (line.widthMultiplier * muzzleSizeMult);
    }

    public void StopFiring() {
        isFiring = false;
        line.enabled = false;
        psMuzzle.Stop(true);
    }

    public void CastRay(bool singleShot = false) {
        hits = Physics2D.CircleCastAll(transform.position, castRadius, transform.up, 15, enemyLayer);
        if (hits.Length == 0) {
            return;
        }

        // Picks the multiplier by hit count, clamped to the array's last entry, so dmgSpreadMult
        // needs at least one entry. With {1, 0.6}, three hits give index clamp(2, 0, 1) = 1, so
        // each hit takes 0.6 of the damage.
        _spreadIndex = Mathf.Clamp(hits.Length - 1, 0, dmgSpreadMult.Length - 1);
        _spreadSsd = dmgSpreadMult[_spreadIndex] * singleShotDamage;
        _spreadDps = dmgSpreadMult[_spreadIndex] * dps;
        _spreadDpps = dmgSpreadMult[_spreadIndex] * hpPercPerSec;

        // A single shot deals its damage at once; otherwise dps and hpPercPerSec (a fraction of
        // the enemy's max hp) are dealt per second. Bosses take bossMult of it.
        foreach (var hit in hits) {
            // GetComponentInParent lets a hit on a child collider reach the Enemy on a parent
            // object.
            enemy = hit.transform.GetComponentInParent<Enemy>();
            if (enemy != null) {
                enemy.TakeDamageByLazer((singleShot ? _spreadSsd : (_spreadDps + _spreadDpps * enemy.maxHp) * Time.deltaTime) * (enemy.boss ? bossMult : 1));
            }
            else {
                // Stones take only the flat single-shot or dps part; hpPercPerSec and bossMult are
                // not applied to them.
                stone = hit.transform.GetComponentInParent<Stone>();
                if (stone != null) {
                    stone.TakeDamageByLaser(singleShot ? _spreadSsd : _spreadDps * Time.deltaTime);
                }
            }
        }
    }
}
