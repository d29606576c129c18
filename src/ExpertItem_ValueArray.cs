/*
 * Looks up one entry of the inherited string array for a rarity, using the rarity's integer value
 * as the index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[Serializable]
public class ExpertItem_ValueArray : MGPrimitiveArray
{
	public float FloatValue(ExpertItemRarity rarity)
	{
		return GetVal_Float((int)rarity);
	}

	public int IntValue(ExpertItemRarity rarity)
	{
		return GetVal_Int((int)rarity);
	}

	public string StringValue(ExpertItemRarity rarity)
	{
		// Returns the raw string with no parsing or caching, unlike the numeric getters.
		return array[(int)rarity];
	}
}
