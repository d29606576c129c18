// Replacement of UniBulletHell's homing shot: _BulletNum bullets, one every _BetweenDelay seconds, each turning toward the target at _HomingAngleSpeed degrees a second.
using System.Collections;
using UnityEngine;

public class UbhHomingShot : UbhBaseShot_OLD
{
    public float _BetweenDelay = 0.1f;
    public float _HomingAngleSpeed = 20f;
    public Transform _TargetTransform;
    public string _TargetTagName = "Player";

    public override void Shot()
    {
        if (_BulletNum <= 0 || !enabled)
        {
            return;
        }
        StartCoroutine(ShotCoroutine());
    }

    IEnumerator ShotCoroutine()
    {
        for (int i = 0; i < _BulletNum; i++)
        {
            if (i > 0 && _BetweenDelay > 0f)
            {
                float waited = 0f;
                while (waited < _BetweenDelay)
                {
                    yield return null;
                    waited += UbhTimer.Instance.DeltaTime;
                }
            }
            if (!enabled)
            {
                yield break;
            }
            if (_TargetTransform == null && !string.IsNullOrEmpty(_TargetTagName))
            {
                GameObject target = GameObject.FindWithTag(_TargetTagName);
                if (target != null)
                {
                    _TargetTransform = target.transform;
                }
            }
            UbhBullet bullet = GetBullet(transform.position, transform.rotation);
            if (bullet == null)
            {
                break;
            }
            float angle = _TargetTransform != null
                ? UbhUtil.GetAngleFromTwoPosition(transform, _TargetTransform, UbhUtil.AXIS.X_AND_Y)
                : transform.eulerAngles.z + 90f;
            ShotBullet(bullet, _BulletSpeed, angle, true, _TargetTransform, _HomingAngleSpeed);
        }
    }
}
