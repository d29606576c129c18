/*
 * A column that pushes its damage and burn time into rayLaser before base.Activate fires the
 * single shot, and gives direct trigger hits no effect.
 */
using UnityEngine;

public class MGFlameColumn : MGInstantColumn {

    public float damage = 30;
    public float burnedDur = 3;

    public override void Activate(bool isOn) {
        if (rayLaser != null) {
            rayLaser.singleShotDamage = damage;
            rayLaser.burnedDur = burnedDur;
        }
        base.Activate(isOn);
    }

    protected override void OnHitEnemy(Enemy e) {
    }

    protected override void OnHitStone(Stone s) {
    }
}
