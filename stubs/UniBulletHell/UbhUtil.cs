// Replacement of UniBulletHell's angle helpers: angles in degrees between two transforms.
using UnityEngine;

public static class UbhUtil
{
    public enum AXIS
    {
        X_AND_Y,
        X_AND_Z,
    }

    /// <summary>
    /// Direction from one transform to another: 0 along +x, 90 along +y (or +z with X_AND_Z).
    /// </summary>
    public static float GetAngleFromTwoPosition(Transform fromTrans, Transform toTrans, AXIS axisMove)
    {
        Vector3 d = toTrans.position - fromTrans.position;
        float dy = axisMove == AXIS.X_AND_Z ? d.z : d.y;
        return Mathf.Atan2(dy, d.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// The Z rotation that turns fromTrans's up axis toward toTrans.
    /// </summary>
    public static float GetZangleFromTwoPosition(Transform fromTrans, Transform toTrans)
    {
        return GetAngleFromTwoPosition(fromTrans, toTrans, AXIS.X_AND_Y) - 90f;
    }
}
