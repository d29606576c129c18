/*
 * Inspector-editable record of one hole item: its kind, sprite, score and chance.
 */
using UnityEngine;

[System.Serializable]
public class MGWTA_HoleItemData {

	public MGWTA_ItemType type;
	public Sprite sprite;
	public int score;
	public float chance = 1f;

}
