using UnityEngine;

/// <summary>
/// Inspector attribute: tints a rarity field with its rarity colour.
/// </summary>
public class RarityColorAttribute : PropertyAttribute
{
}
