/*
 * Copies the parameters of one variant setting onto every assigned shot, skipping any parameter
 * left unset. A bullet count of zero or less counts as unset, while for the speeds only negative
 * values do, so a zero speed is applied. The homing turn speed only goes to shots that also carry
 * a homing component.
 */
using UnityEngine;

public class MGShotGroupSetting : MonoBehaviour {

	public UbhBaseShot_OLD[] shots;

	public void Apply(MGBossVariant_ShotSetting setting)
	{
		foreach (UbhBaseShot_OLD shot in shots)
		{
			if (shot != null)
			{
				if (setting.bulletNum > 0)
				{
					shot._BulletNum = setting.bulletNum;
				}
				if (setting.acceSpeed >= 0)
				{
					shot._AccelerationSpeed = setting.acceSpeed;
				}
				if (setting.bulletSpeed >=0)
				{
					shot._BulletSpeed = setting.bulletSpeed;
				}
				if (setting.homingAngleSpeed >= 0)
				{
					UbhHomingShot homingShot = shot.GetComponent<UbhHomingShot>();
					if (homingShot != null)
					{
						homingShot._HomingAngleSpeed = setting.homingAngleSpeed;
					}
				}
			}
		}
	}
}
