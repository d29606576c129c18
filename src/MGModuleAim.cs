/*
 * Turns this object each frame toward the player while aiming, at up to trackSpeed degrees per
 * second, then clamps its local Z angle between minAngle and maxAngle. StartAim cancels any
 * running return tween and turns aiming on. StopAim turns aiming off and tweens the local rotation
 * back to zero over recoverTime, so a later StartAim resumes from wherever that tween was stopped.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MGModuleAim : MonoBehaviour
{
    public bool aimOnStart = false;

    public float minAngle = -15;
    public float maxAngle = 60;
    public float trackSpeed = 180;
    public float recoverTime = 1;
    public float offset;
    [HideInInspector]
    public float trackSpeedMult = 1f;

    float toAngle;
    float curAngle;
    float myAngle;
    bool isAiming;

    Tween twn;

    void Update()
    {
        if (isAiming)
        {
            if (GameManager.state != GameManager.State.Playing)
                return;
            toAngle = UbhUtil.GetAngleFromTwoPosition(transform, PlayerController.Instance.transform, UbhUtil.AXIS.X_AND_Y) + offset;
            myAngle = transform.eulerAngles.z;
            // This limits the turn per frame: with trackSpeed 180, multiplier 1 and a 0.02 s
            // frame, the angle moves at most 3.6 degrees, while zero or less snaps straight to the
            // target.
            if (trackSpeed > 0)
                curAngle = Mathf.MoveTowardsAngle(myAngle, toAngle, Time.deltaTime * trackSpeed * trackSpeedMult);
            else
                curAngle = toAngle;

            transform.SetEulerAnglesZ(curAngle);

            // A local Z from 0 to 180 counts as up and is capped at maxAngle; above 180 is down,
            // so minAngle -15 floors it at 345, and a limit of 0 turns that side's clamp off.
            if (transform.localRotation.eulerAngles.z <= 180) // up
            {
                if (maxAngle != 0 && transform.localRotation.eulerAngles.z > maxAngle)
                    transform.SetLocalEulerAnglesZ(maxAngle);
            }
            else // down
            {
                if (minAngle != 0 && transform.localRotation.eulerAngles.z < 360 + minAngle)
                    transform.SetLocalEulerAnglesZ(360 + minAngle);
            }
        }
    }

    void Start()
    {
        if (aimOnStart)
            StartAim();
    }

    public void StartAim()
    {
        if (transform != null && !enabled)
            return;
        if (twn != null && twn.IsPlaying())
            twn.Kill();

        isAiming = true;
    }

    public void StopAim()
    {
        if (transform == null)
            return;
        isAiming = false;
        twn = transform.DOLocalRotate(Vector3.zero, recoverTime);
    }
}
