/*
 * A skin whose guns turn each physics step toward a target chosen from the line-of-sight list, and
 * ease back to identity rotation when there is none; UI instances skip this.
 */
using UnityEngine;
using DG.Tweening;

public class MGShipSkin_3Sub : MGShipSkin {
    public static MGShipSkin_3Sub instance_3sub;
    public Transform[] tGuns;
    public Transform[] tMuzzles;
    public Collider2D target;
    public MGLineOfSight los;
    private float verticalScanRadius = 0.6f;
    float _minDistX, _distX;
    float _minDistY, _distY;

    private void FixedUpdate() {
        if (isUI) {
            return;
        }
        AcquireTarget();
        if (target != null && target.isActiveAndEnabled) {
            foreach (var gun in tGuns) {
                // LookRotation with forward as the axis turns each gun's up toward the target's
                // bounds centre. At a 0.02 s step the lerp factor is 0.2, so a gun closes about a
                // fifth of the remaining angle per step.
                gun.rotation = Quaternion.Lerp(gun.rotation, Quaternion.LookRotation(Vector3.forward, target.bounds.center - gun.position), Time.fixedDeltaTime * 10);
            }
        } else {
            foreach (var gun in tGuns) {
                gun.rotation = Quaternion.Lerp(gun.rotation, Quaternion.identity, Time.fixedDeltaTime * 10);
            }
        }
    }

    /// <summary>
    /// Colliders within 0.6 horizontally win by smallest vertical gap; otherwise the horizontally
    /// nearest collider is chosen.
    /// </summary>
    public void AcquireTarget() {
        target = null;

        _minDistX = float.MaxValue;
        _minDistY = float.MaxValue;

        foreach (var collider in los.targets) {
            if (collider == null || !collider.isActiveAndEnabled) {
                continue;
            }

            _distX = Mathf.Abs(collider.transform.position.x - transform.position.x);
            if (_distX < verticalScanRadius) {
                // Zeroing the minimum means no later collider outside the column can replace one
                // inside it, while an in-column collider still replaces an earlier off-column
                // pick, since every gap beats float.MaxValue.
                _minDistX = 0;
                _distY = Mathf.Abs(collider.transform.position.y - transform.position.y);
                if (_distY < _minDistY) {
                    _minDistY = _distY;
                    target = collider;
                }
            } else if (_distX < _minDistX) {
                _minDistX = _distX;
                target = collider;
            }
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        instance_3sub = this;
    }
}
