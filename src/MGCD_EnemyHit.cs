using UnityEngine;

/// <summary>
/// Enemy variant for the convoy minigame carrying a per-damage hp fraction.
/// </summary>
public class MGCD_EnemyHit : Enemy
{
    public float hpPercPerDmg = 0.001f;

    /// <summary>
    /// Damage lowers the convoy's enemy bar by hpPercPerDmg per point.
    /// </summary>
    protected override float OnHpChanged(float delta)
    {
        MGMinigame_ConvoyDefense.instance.OnEnemyHit(delta * hpPercPerDmg);
        return base.OnHpChanged(delta);
    }
}
