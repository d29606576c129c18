/*
 * A bullet processor asset, creatable from the asset menu. When Process runs, it looks for an
 * MGBurningZone among the bullet's children, inactive ones included.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MGBurningZoneProcessor", menuName = "ScriptableObjects/MGBurningZoneProcessor", order = 1)]
public class MGBurningZoneProcessor : MGUbhBulletProcessor
{
	public override void Process(GameObject bulletObj, UbhBaseShot_OLD shot)
	{
		MGBurningZone burningZone = bulletObj.GetComponentInChildren<MGBurningZone>(true);

		if (burningZone != null)
		{

		}
	}
}
