// Replacement of UniBulletHell's Transform helpers (its own spelling): the one src calls.
using UnityEngine;

public static class UbhTransformExtention
{
    public static void SetLocalScale(this Transform self, float x, float y, float z)
    {
        self.localScale = new Vector3(x, y, z);
    }
}
