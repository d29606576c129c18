using UnityEngine;

public class MGEMP : MonoBehaviour {
    public float duration = 5f;
    public bool activateOnEanble = true;
    public float damage;

    /// <summary>
    /// Activate runs on every enable unless the flag is cleared.
    /// </summary>
    void OnEnable() {
        if (activateOnEanble) {
            Activate();
        }
    }

    public void Activate() {
        foreach (Enemy enemy in GameManager.aliveEnemies) {
            // Each enemy takes the damage and is stunned for the duration.
            enemy.TakeDamageByLazer(damage, duration);
        }
    }
}
