// Replacement of UniBulletHell's base shot (project "_OLD" fork; the package is not here): spawns bullets from UbhObjectPool and starts them moving.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UbhBulletEvent : UnityEvent<UbhBullet>
{
}

public abstract class UbhBaseShot_OLD : UbhMonoBehaviour
{
    public GameObject _BulletPrefab;
    public int _BulletNum = 10;
    public float _BulletSpeed = 2f;
    public float _AccelerationSpeed = 0f;
    public float _AccelerationTurn = 0f;
    [Tooltip("Two values: each bullet gets a random acceleration turn between them.")]
    public float[] _RandomAccelTurn;
    public int _WayNum = 5;
    public float _BetweenAngle = 10f;
    [Tooltip("An MGUbhBulletProcessor; its Process(GameObject, UbhBaseShot_OLD) gets every bullet.")]
    public ScriptableObject _BulletProcessor;
    public UbhBulletEvent _OnSpawnBullet = new UbhBulletEvent();

    public abstract void Shot();

    protected UbhBullet GetBullet(Vector3 position, Quaternion rotation)
    {
        if (_BulletPrefab == null)
        {
            Debug.LogWarning("Cannot generate a bullet because BulletPrefab is not set.");
            return null;
        }
        GameObject goBullet = UbhObjectPool.Instance.GetGameObject(_BulletPrefab, position, rotation);
        UbhBullet bullet = goBullet.GetComponent<UbhBullet>();
        if (bullet == null)
        {
            bullet = goBullet.AddComponent<UbhBullet>();
        }
        return bullet;
    }

    protected void ShotBullet(UbhBullet bullet, float speed, float angle, bool homing = false, Transform homingTarget = null, float homingAngleSpeed = 0f)
    {
        if (bullet == null)
        {
            return;
        }
        float accelTurn = _AccelerationTurn;
        if (_RandomAccelTurn != null && _RandomAccelTurn.Length == 2)
        {
            accelTurn = Random.Range(_RandomAccelTurn[0], _RandomAccelTurn[1]);
        }
        bullet.Shot(speed, angle, _AccelerationSpeed, accelTurn, homing, homingTarget, homingAngleSpeed);

        if (_BulletProcessor != null)
        {
            MethodInfo process = _BulletProcessor.GetType().GetMethod("Process", new System.Type[] { typeof(GameObject), typeof(UbhBaseShot_OLD) });
            if (process != null)
            {
                process.Invoke(_BulletProcessor, new object[] { bullet.gameObject, this });
            }
        }
        if (_OnSpawnBullet != null)
        {
            _OnSpawnBullet.Invoke(bullet);
        }
    }
}
