/*
 * Handles trigger entries from colliders tagged "bull" during play, filtering them by bullet
 * component, the boss flag, the player's bullet type and a skin index.
 */
using UnityEngine;

public class MGObstructor : MonoBehaviour {
    public bool boss = true;
	
	void OnTriggerEnter2D (Collider2D c)
	{
		if (c.CompareTag("bull"))
		{
			if (GameManager.state == GameManager.State.Playing)
			{
				if (c.gameObject.GetComponent<BulletController> () != null &&
				    boss &&
				    PlayerController.Instance.typeBull != 8 &&
				    PlayerController.Instance.typeBull == 6 && ItemManager.indexSkinSpaceship7 != 0) {
				}
			}
		}
	}
}
