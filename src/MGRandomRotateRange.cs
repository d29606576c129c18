/*
 * Each time it is enabled, turns toward a random z angle from the angle range at a random speed
 * from the speed range, in degrees per second. When a turn completes, it picks a new target,
 * endlessly.
 */
using UnityEngine;
using DG.Tweening;

public class MGRandomRotateRange : MonoBehaviour
{
    public float[] angle;
    public float[] speed;
    Tween twn;

    void OnEnable()
    {
        StartRotate();
    }

    public void StartRotate()
    {
        MGUtils.KillTween(twn);
        twn = transform.DOLocalRotate(new Vector3(0f, 0f, angle.GetRandomWithin()), speed.GetRandomWithin(), RotateMode.Fast).SetSpeedBased().SetEase(Ease.InOutQuad).OnComplete(StartRotate);
    }
}
