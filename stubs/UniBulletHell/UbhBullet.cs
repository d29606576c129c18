// Replacement of UniBulletHell's bullet: moves along its up axis by speed, angle, acceleration, turn (or homing) each frame on UbhTimer's delta time; released to UbhObjectPool off screen.
using UnityEngine;

public class UbhBullet : UbhMonoBehaviour
{
    const float OFF_SCREEN_MARGIN = 0.25f;

    float _Speed;
    float _AccelSpeed;
    float _AccelTurn;
    bool _Homing;
    Transform _HomingTarget;
    float _HomingAngleSpeed;
    bool _Shooting;

    static Camera _Camera;
    static int _CameraFrame = -1;

    static UbhBullet()
    {
        EngineHost.Resetting += () => _CameraFrame = -1;
    }

    public bool shooting
    {
        get { return _Shooting; }
    }

    /// <summary>
    /// angle is in degrees, 0 along +x and 90 along +y.
    /// </summary>
    public void Shot(float speed, float angle, float accelSpeed, float accelTurn, bool homing, Transform homingTarget, float homingAngleSpeed)
    {
        _Speed = speed;
        _AccelSpeed = accelSpeed;
        _AccelTurn = accelTurn;
        _Homing = homing;
        _HomingTarget = homingTarget;
        _HomingAngleSpeed = homingAngleSpeed;
        transform.eulerAngles = new Vector3(0f, 0f, angle - 90f);
        _Shooting = true;
    }

    void Update()
    {
        if (!_Shooting)
        {
            return;
        }
        float deltaTime = UbhTimer.Instance.DeltaTime;
        if (deltaTime <= 0f)
        {
            return;
        }

        float angle = transform.eulerAngles.z + 90f;
        if (_Homing && _HomingTarget != null && _HomingAngleSpeed > 0f)
        {
            float toAngle = UbhUtil.GetAngleFromTwoPosition(transform, _HomingTarget, UbhUtil.AXIS.X_AND_Y);
            angle = Mathf.MoveTowardsAngle(angle, toAngle, _HomingAngleSpeed * deltaTime);
        }
        else if (_AccelTurn != 0f)
        {
            angle += _AccelTurn * deltaTime;
        }
        transform.eulerAngles = new Vector3(0f, 0f, angle - 90f);

        _Speed += _AccelSpeed * deltaTime;
        transform.position += transform.up * _Speed * deltaTime;

        if (_CameraFrame != Time.frameCount)
        {
            _Camera = Camera.main;
            _CameraFrame = Time.frameCount;
        }
        if (_Camera != null)
        {
            Vector3 vp = _Camera.WorldToViewportPoint(transform.position);
            if (vp.x < -OFF_SCREEN_MARGIN || vp.x > 1f + OFF_SCREEN_MARGIN || vp.y < -OFF_SCREEN_MARGIN || vp.y > 1f + OFF_SCREEN_MARGIN)
            {
                UbhObjectPool.Instance.ReleaseGameObject(gameObject);
            }
        }
    }

    void OnDisable()
    {
        _Shooting = false;
    }
}
