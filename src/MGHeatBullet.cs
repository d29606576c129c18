/*
 * Changes the player's temperature through AddTempInFrame when this trigger touches the player,
 * halving the change when the shield type matches its sign: 3 becomes 1.5 behind a Fire shield.
 */
using UnityEngine;

public class MGHeatBullet : MonoBehaviour {
    public float tempPerHit = 3;
    public bool instantFrozen;

    float perHit;

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject != Player.Instance.gameObject) return;
        // A freezing shot acts only on an Ice shield, passing -25; against any other shield it
        // does nothing.
        if(instantFrozen) {
            if(PlayerController.Instance.shieldType == ShieldType.Ice) {
                Player.Instance.AddTempInFrame(-25);
            }
            return;
        }
        perHit = tempPerHit;
        if ((tempPerHit > 0 && PlayerController.Instance.shieldType == ShieldType.Fire) || (tempPerHit < 0 && PlayerController.Instance.shieldType == ShieldType.Ice)) {
            perHit *= 0.5f;
        }
        Player.Instance.AddTempInFrame(perHit);
    }
}
