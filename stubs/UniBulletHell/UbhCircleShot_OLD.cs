// Replacement of UniBulletHell's circle shot (project "_OLD" fork): _BulletNum bullets evenly round a circle, turned with the shot's rotation.
using UnityEngine;

public class UbhCircleShot_OLD : UbhBaseShot_OLD
{
    public override void Shot()
    {
        if (_BulletNum <= 0 || !enabled)
        {
            return;
        }
        float shiftAngle = 360f / _BulletNum;
        float baseAngle = transform.eulerAngles.z;
        for (int i = 0; i < _BulletNum; i++)
        {
            UbhBullet bullet = GetBullet(transform.position, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            ShotBullet(bullet, _BulletSpeed, baseAngle + shiftAngle * i);
        }
    }
}
