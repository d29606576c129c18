/*
 * Drives an animator blend parameter so a body turns to aim at a target, which is the player by
 * default. Each frame the z angle from pivot to target is mapped onto angleRange to give a blend
 * from 0 to 1, and the parameter is eased toward it at lerpSpeed.
 */
using UnityEngine;

public class MGAim : MonoBehaviour {

    public Animator anim;
    public Transform pivot;
    public Transform target;
    public string blendId = "aim";

    /// <summary>
    /// Represents the backleft and forward right angle of the body.
    /// </summary>
    public float[] angleRange = new float[] { -280f, -150f };

    public float angleOffset;

    public float lerpSpeed = 5f;

    public float startBlend = 0.5f;

    public bool targetPlayer = true;
    public bool isReversed = false;

    float angle;
    float cAngle;
    float blend;

    void Update () {
        if(targetPlayer) {
            if(target == null) {
                target = Player.Instance.transform;
            }
        }

        if(target != null) {
            angle = UbhUtil.GetZangleFromTwoPosition(pivot, target);

            // With the default range of -280 to -150, an angle of -215 gives cAngle 65 and a
            // target blend of 1 - 65/130 = 0.5, while isReversed uses 65/130 directly; angles
            // outside the range fall below 0 or above 1.
            cAngle = angleRange[1] - angle;
            
            if(isReversed) {
                blend = Mathf.Lerp(anim.GetFloat(blendId), cAngle / (angleRange[1] - angleRange[0]), Time.deltaTime * lerpSpeed);
            } else {
                blend = Mathf.Lerp(anim.GetFloat(blendId), 1f - cAngle / (angleRange[1] - angleRange[0]), Time.deltaTime * lerpSpeed);
            }

            anim.SetFloat(blendId, blend);
        }
    }

    /// <summary>
    /// Calibrate sets the blend straight to startBlend, with no easing.
    /// </summary>
    public void Calibrate() {
        anim.SetFloat(blendId, startBlend);
    }
}
