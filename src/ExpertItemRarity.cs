/// <summary>
/// Rarity tiers of an expert item; the value is the index into the tiered value arrays.
/// </summary>
public enum ExpertItemRarity
{
    Common,
    Rare,
    Epic,
    Legendary
}
