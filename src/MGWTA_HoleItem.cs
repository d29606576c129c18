/*
 * A pickup that sits in a hole and takes its item from a weighted roll over the game's item list.
 * When the player touches it, it triggers the item's effect, adds the item's score and closes its
 * hole.
 */
using UnityEngine;
using UnityEngine.UI;

public class MGWTA_HoleItem : BonusController {

	public static int HOLEITEM_BASETYPE = 1000;

	public bool isTaken;
	public MGWTA_Hole hole;
	public MGWTA_HoleItemData holeItemData;
	public Image itemImage;

	protected new void Awake() {
		base.Awake();
		// Set after base setup, so the base value is replaced by zero.
		speed = 0f;
	}

	public void SetRandomHoleItem() {
		SetHoleItem(MGWhackThemAll.instance.itemData[MGUtils.RollChance(MGWhackThemAll.instance.itemChance)]);
	}

	public void SetHoleItem(MGWTA_HoleItemData itemData) {
		isTaken = false;
		holeItemData = itemData;
		itemImage.sprite = itemData.sprite;
		// Offsetting by the base type keeps hole items at or above 1000, e.g. an enum value of 2
		// gives 1002, and ApplyBonus checks this.
		type = HOLEITEM_BASETYPE + (int)itemData.type;
	}
	
	protected void ApplyBonus() {
		// Marked first so the hole's expiry check will not cancel the combo.
		isTaken = true;
		if(type >= HOLEITEM_BASETYPE) {
			switch(holeItemData.type) {
				case MGWTA_ItemType.bomb:
					MGWhackThemAll.instance.SpawnBomb(transform.position);
					break;
				case MGWTA_ItemType.enemy:
					MGWhackThemAll.instance.SpawnEnemy(transform.position);
					break;
			}
		}
		MGWhackThemAll.instance.AddScore(holeItemData.score, transform.position);
		hole.OnItemTaken();
	}

	// Replaces the falling pickup's ship switch: the ship takes the hole's item.
	void OnTriggerEnter2D(Collider2D other) {
		if(other.CompareTag("Player")) {
			ApplyBonus();
		}
	}

}
