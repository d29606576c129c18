/*
 * Fires the shot, then for player shots sets the bullet prefab's damage to baseDamage plus
 * powerBonusMult times levelBull, for example 5 + 2 × 3 = 11.
 */
using UnityEngine;

public class MGPlayerUbhShot : MonoBehaviour
{
	public bool isPlayer = true;
	public UbhBaseShot_OLD ubhShot;
	[Tooltip("Multiplies with Power, then adds to baseDamage")] public float powerBonusMult;
	public float baseDamage = 5f;
	BulletController bullet;

	public void Fire ()
	{
		ubhShot.Shot();
		if (isPlayer)
		{
			bullet = ubhShot._BulletPrefab.GetComponent<BulletController>();
			bullet.dmg = baseDamage + powerBonusMult * PlayerController.Instance.levelBull;
		}
	}
}
