using UnityEngine;

public class MGIceColumn : MGInstantColumn {

    public float frozenDur = 3;

    protected override void OnHitEnemy(Enemy e) {
    }
}
