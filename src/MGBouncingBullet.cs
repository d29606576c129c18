/*
 * Bounces a bullet off colliders by casting a ray along its up axis each frame instead of using
 * physics contacts. A hit on a collider matching the name filter records the hit point and the
 * reflected direction. The bullet turns once it comes within bounceDistance of that point, or once
 * its distance starts to grow, which means it has passed the point. After each turn the state
 * resets and a short cooldown blocks raycasts. A positive maxBounces caps the number of turns.
 */
using UnityEngine;

public class MGBouncingBullet : MonoBehaviour
{
    public string nameFilter = "BoxReflect";
    public AudioClip acBounce;
    public ParticleSystem psBounce;
    public int maxBounces;
    public LayerMask layer;

    private float bounceDistance = 0.1f;
    private float lastDistance;
    private float rayLength = 1f;
    private float bounceCooldown = 0.1f;
    private float curBounceCooldown = -1f;

    public GameObject ebull;

    private int curBounces;
    private Vector2 lastHitPoint;
    private Vector2 lastResult;

    private void OnEnable()
    {
        curBounces = 0;
        Init();
    }

    void Update()
    {
        if (curBounceCooldown > 0f)
        {
            curBounceCooldown -= Time.deltaTime;
        }

        CastRay();
    }

    public void Init()
    {
        lastHitPoint = Vector2.zero;
        lastDistance = 0;
        curBounceCooldown = -1f;

        lastResult = Vector2.zero;
    }

    public void CastRay()
    {
        if (curBounceCooldown > 0f)
            return;

        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.up, rayLength, layer);

        CheckBounce(hit);
    }

    void CheckBounce(RaycastHit2D hit)
    {
        if (hit.collider != null)
        {
            if (string.IsNullOrEmpty(nameFilter) ||
                hit.collider.name == nameFilter)
            {
                lastHitPoint = hit.point;
                // Uses the hit collider's local right axis as the surface normal for the
                // reflection.
                lastResult = Vector2.Reflect(transform.up, hit.transform.right);
            }
        }

        // Vector2.zero marks "no pending hit", so a hit point exactly at the world origin is
        // treated as no hit.
        if (lastHitPoint != Vector2.zero)
        {
            float dist = (lastHitPoint - (Vector2)transform.position).magnitude;

            // For example, distances of 0.3 and then 0.35 on the next frame mean the point was
            // passed, so the bullet turns even though it never got within 0.1.
            if (dist <= bounceDistance || (lastDistance > 0f && lastDistance < dist))
            {
                Bounce(lastResult);
            }
            else
            {
                lastDistance = dist;
            }
        }
    }

    bool IsOffscreen()
    {
        return false;
    }

    void Bounce(Vector2 direction)
    {
        // When ebull is assigned but inactive, the bullet does not turn.
        if (ebull != null)
        {
            if (!ebull.activeSelf)
            {
                return;
            }
        }

        if (maxBounces > 0)
        {
            if (curBounces >= maxBounces)
                return;
        }

        curBounces++;

        if (psBounce != null && !IsOffscreen())
        {
            psBounce.Play();
        }

        // Rotates about the bullet's forward axis so that its up axis points along the new
        // direction.
        transform.rotation = Quaternion.LookRotation(transform.forward, direction);

        Init();

        curBounceCooldown = bounceCooldown;
    }
}
