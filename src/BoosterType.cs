/// <summary>
/// Boosters the HUD can reset between rounds.
/// </summary>
public enum BoosterType
{
    None
}
