/*
 * Every frame, moves the player toward this object along the line between them. The speed depends
 * on pullType and is clamped to minSpeed..maxSpeed. Nothing happens while
 * PlayerController.Instance is null.
 */
using UnityEngine;

public class MGPullPlayer : MonoBehaviour
{
    public float        speed = 1f;
    public float        minSpeed = 0.1f;
    public float        maxSpeed = 12f;
    public float        standardDistance = 4f;
    public PullType     pullType;

    float spd;

    void Start()
    {
    }

    void Update()
    {
        if (PlayerController.Instance != null)
        {
            Vector3 dif = transform.position - PlayerController.Instance.transform.position;
            Vector3 difNorm = dif.normalized;

            switch (pullType)
            {
                case PullType.linear:
                    spd = speed;
                    break;
                case PullType.additive:
                    // Additive pull grows as the player gets closer: with speed 1 and
                    // standardDistance 4, a distance of 2 gives 2 and a distance of 8 gives 0.5.
                    spd = speed * (dif.magnitude != 0 ? standardDistance / dif.magnitude : 1f);
                    break;
                case PullType.elastic:
                    // Elastic pull grows with distance: with speed 1 and standardDistance 4, a
                    // distance of 8 gives 2 and a distance of 2 gives 0.5.
                    spd = speed * (standardDistance != 0 ? dif.magnitude / standardDistance : 1f) ;
                    break;
            }

            spd = Mathf.Clamp(spd, minSpeed, maxSpeed);

            // When the player sits exactly on this object, difNorm is zero, so it does not move
            // even though minSpeed is above zero.
            PlayerController.Instance.transform.position += (difNorm * spd * Time.deltaTime);
        }
    }

    public enum PullType
    {
        linear,
        additive,
        elastic
    }
}
