/*
 * Trigger zone that applies debuffType for duration seconds when a Player-tagged collider enters,
 * and can attach customCharFx to that collider, destroying it after the same duration.
 */
using UnityEngine;

public class MGSetPlayerDebuff : MonoBehaviour {

    public float duration = 9;
    public bool canStack = true;
    [Tooltip ("Custom effect to be attached to character.")]
    public GameObject customCharFx;

    public PlayerDebuff debuffType;

    void OnTriggerEnter2D (Collider2D collision)
    {
        if (!collision.CompareTag ("Player")) {
            return;
        }
        // Without stacking, a debuff still running is left as it is.
        if (!canStack && PlayerController.Instance.debuffEndTime[(int)debuffType] > Time.time) {
            return;
        }
        PlayerController.Instance.ApplyDebuff (debuffType, duration);
        if (customCharFx != null) {
            Destroy (Instantiate (customCharFx, collision.transform), duration);
        }
    }
}
