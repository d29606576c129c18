/*
 * Spawns and activates a pooled beam at tRot after turning tRot to an angle. The angle comes from
 * angleRange through GetRandomWithin only when the array has exactly two entries; otherwise it is
 * zero.
 */
using UnityEngine;

public class MGLightningStrike : MonoBehaviour {
    public float shakeMult = 1;
    public float[] angleRange;
    float angle;

    public Transform tRot;
    public AudioClip ac;
    public Transform prefabBeam;

    public void Fire() {
        angle = 0;
        if (angleRange.Length == 2)
            angle = angleRange.GetRandomWithin();
        if (tRot != null) tRot.localRotation = Quaternion.Euler(0, 0, angle);

        PoolUtils.Spawn<Transform>(prefabBeam, tRot.position, tRot.rotation).gameObject.SetActive(true);
    }

}
