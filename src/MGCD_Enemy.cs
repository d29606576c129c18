using UnityEngine;

public class MGCD_Enemy : MonoBehaviour
{
    /// <summary>
    /// Only forwards the death to the convoy minigame's running instance.
    /// </summary>
    public void OnDie()
    {
        MGMinigame_ConvoyDefense.instance.OnEnemyDie();
    }
}
