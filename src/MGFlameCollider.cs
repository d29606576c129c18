/*
 * Heats or cools the player at tempPerSec per second during each physics step the player stays
 * inside this trigger.
 */
using UnityEngine;

public class MGFlameCollider : MonoBehaviour {
    public ParticleSystem ps;
    public float tempPerSec = 30;
    public bool byPassFrameLimit;

    private float perHit;

    void OnTriggerStay2D(Collider2D collision) {
        if (collision.gameObject == Player.Instance.gameObject) {
            // With a 0.02 s fixed step, 30 per second adds 0.6 per step. A matching Fire shield
            // halves that to 0.3, and an Ice shield does the same for cooling.
            perHit = tempPerSec * Time.fixedDeltaTime;
            if ((tempPerSec > 0 && PlayerController.Instance.shieldType == ShieldType.Fire) || (tempPerSec < 0 && PlayerController.Instance.shieldType == ShieldType.Ice)) {
                perHit *= 0.5f;
            }
            if (!byPassFrameLimit) {
                Player.Instance.AddTempInFrame(perHit);
            }
            else {
                Player.Instance.temperature += perHit;
            }
        }
    }
}
