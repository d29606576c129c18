using UnityEngine;

public class MGIceColumn : MGInstantColumn {

    public float frozenDur = 3;

    protected override void OnHitEnemy(Enemy e) {
        // The hit freezes the enemy in place: no damage, a stun of frozenDur.
        e.TakeDamageByLazer(0f, frozenDur);
    }
}
