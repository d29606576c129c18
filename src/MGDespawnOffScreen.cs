using UnityEngine;

public class MGDespawnOffScreen : MonoBehaviour {
    // Despawn when this offset is away from screen border (regarding to position, not size).
    public float offsetX;
    public float offsetY;
    
    void FixedUpdate() {
        // Checks both axes by absolute value, so leaving any of the four borders despawns.
        if (Mathf.Abs(transform.position.x) + offsetX > GameManager.screenHalfWidth || Mathf.Abs(transform.position.y) + offsetY > GameManager.screenHalfHeight) {
            PoolUtils.Despawn(transform);
        }
    }
}
