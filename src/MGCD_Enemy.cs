using UnityEngine;

public class MGCD_Enemy : MonoBehaviour
{
    Enemy enemy;

    void Awake()
    {
        enemy = GetComponent<Enemy>();
    }

    /// <summary>
    /// The enemy's death despawns it, so it goes off with no hp left.
    /// </summary>
    void OnDisable()
    {
        if (enemy.hp <= 0)
        {
            OnDie();
        }
    }

    /// <summary>
    /// Only forwards the death to the convoy minigame's running instance.
    /// </summary>
    public void OnDie()
    {
        MGMinigame_ConvoyDefense.instance.OnEnemyDie();
    }
}
