using UnityEngine;

public class MGShotGroupSetting : MonoBehaviour {

	public UbhBaseShot_OLD[] shots;

	/// <summary>
	/// Pushes the setting onto every shot in the group. A bullet count of zero or less, or a
	/// negative speed, leaves that shot's own value untouched.
	/// </summary>
	public void Apply(MGBossVariant_ShotSetting setting)
	{
		foreach (UbhBaseShot_OLD ubsb in shots)
		{
			if (ubsb != null)
			{
				if (setting.bulletNum > 0)
				{
					ubsb._BulletNum = setting.bulletNum;
				}
				if (setting.acceSpeed >= 0)
				{
					ubsb._AccelerationSpeed = setting.acceSpeed;
				}
				if (setting.bulletSpeed >=0)
				{
					ubsb._BulletSpeed = setting.bulletSpeed;
				}
				if (setting.homingAngleSpeed >= 0)
				{
					UbhHomingShot uhs = ubsb.GetComponent<UbhHomingShot>();
					if (uhs != null)
					{
						uhs._HomingAngleSpeed = setting.homingAngleSpeed;
					}
				}
			}
		}
	}
}
