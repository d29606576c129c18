/*
 * Swaps a boss's weapon objects by health: above half its starting health the Gun100 set is
 * active, and at half or below the Gun50 set takes over, checked every frame.
 */
using UnityEngine;

public class ctrl_gun : MonoBehaviour {
	public Enemy currentBoss;
	public GameObject[] Gun50;
	public GameObject[] Gun100;
	float hp;
	float maxhp;
	// Use this for initialization
	void Start () {
		// Health at Start is taken as the maximum, so the boss must be at full health here.
		maxhp = currentBoss.health;
	}
	
	// Update is called once per frame
	void Update () {
		hp = currentBoss.health;
		// Compares without dividing: with maxhp 200, hp 100 switches to Gun50, while hp 101 keeps
		// Gun100.
		if (2* hp <= maxhp) {
			for (int i = 0; i < Gun100.Length; i++) {
				Gun100 [i].SetActive (false);
			}
			for (int j = 0; j < Gun50.Length; j++) {
				Gun50 [j].SetActive (true);
			}
		} else {
			for (int i = 0; i < Gun100.Length; i++) {
				Gun100 [i].SetActive (true);
			}
			for (int j = 0; j < Gun50.Length; j++) {
				Gun50 [j].SetActive (false);
			}
		};
	}
}
