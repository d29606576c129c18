using UnityEngine;

/// <summary>
/// Enemy variant for the convoy minigame carrying a per-damage hp fraction.
/// </summary>
public class MGCD_EnemyHit : Enemy
{
    public float hpPercPerDmg = 0.001f;
}
