/// <summary>
/// Expert items a player can equip; None and NONE are the same empty slot.
/// </summary>
public enum ExpertItemId
{
    None = 0,
    NONE = 0,
    DeathRay,
    OrbitalShield,
    SupremeRapidE,
    Amplifier
}
