/*
 * A pooled reward pickup that falls under Rigidbody2D gravity for rigDelay seconds after being
 * enabled. It then stops all physical motion and flies straight at the player, speeding up toward
 * speed. Once it is within 0.1 units of the player, it is despawned back to the pool.
 */
using UnityEngine;
using System.Collections;

public class MGPushableBoxRewardObject : MonoBehaviour
{
    public float speed = 5f;
    public float turn = 120f;

    public float rigDelay = 1f;
    public SpriteRenderer sr;
    public Rigidbody2D rig;
    float _spd;
    bool isChasing;
    public float gravityScale = 0.5f;

    void Update()
    {
        if (isChasing)
        {
            // The speed rises by `speed` per second, so it reaches full speed in about one second.
            // For example, with speed 5 it is 2.5 after half a second.
            _spd = Mathf.MoveTowards(_spd, speed, Time.deltaTime * speed);
            transform.position = Vector3.MoveTowards(transform.position, Player.Instance.transform.position, Time.deltaTime * _spd);
            
            // The squared distance 0.01 equals a reach of 0.1 units.
            if ((transform.position - Player.Instance.transform.position).sqrMagnitude < 0.01f)
            {
                PoolUtils.Despawn(transform);
            }
        }
    }

    private void OnEnable() 
    {
        StartCoroutine(DelayDisableRig());
        // This state is reset on every enable because a despawned pickup is reused with whatever
        // state it had.
        isChasing = false;
        rig.gravityScale = gravityScale;
    }

    IEnumerator DelayDisableRig()
    {
        yield return new WaitForSeconds(rigDelay);
        rig.velocity = Vector3.zero;
        rig.angularVelocity = 0f;
        isChasing = true;
        rig.gravityScale = 0f;
        _spd = 0f;
    }
}
