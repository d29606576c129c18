/*
 * A pooled coin that pops out with a random impulse under gravity. After a random delay it stops
 * falling and homes in on target, invoking onReachTarget and despawning when it arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MGHomingCoin : MonoBehaviour {
    public int coinValue = 2;
    public Transform target;
    public float forceX = 2f;
    public float[] forceY = new float[] { 2f, 3f };
    public float reachDistanceSqr = 0.01f;
    public float linearForceDistSqr = 0.04f;
    public float speed = 5;
    public float[] rigDelay = new float[] { 0.4f, 0.6f };
    public float gravityScale = 1;
    public UnityEvent onReachTarget;
    public Rigidbody2D rig;

    private float _spd;
    private bool isChasing;
    private float sqrDistance;

    void FixedUpdate() {
        if (isChasing && target != null) {
            sqrDistance = (transform.position - target.position).sqrMagnitude;
            // Constantly accelerate towards target
            _spd = Mathf.MoveTowards(_spd, speed, Time.fixedDeltaTime * speed);
            // Leftover physics velocity is bled away at the same rate while the position moves
            // straight at the target. With speed 5, full speed is reached after one second.
            rig.velocity = Vector2.MoveTowards(rig.velocity, Vector2.zero, Time.fixedDeltaTime * _spd);
            transform.position = Vector3.MoveTowards(transform.position, target.position, Time.fixedDeltaTime * _spd);
            // Distance is measured before this step's move, and 0.01 squared means within 0.1
            // units.
            if (sqrDistance < reachDistanceSqr) {
                if (onReachTarget != null) {
                    onReachTarget.Invoke();
                }
                PoolUtils.Despawn(transform);
            }
        }
    }

    void OnEnable() {
        StartCoroutine(DelayDisableRig());
        isChasing = false;
        rig.gravityScale = gravityScale;
        // The sideways push is uniform within plus or minus forceX, and the upward push comes from
        // forceY via GetRandomWithin.
        rig.AddForce(new Vector2(UnityEngine.Random.Range(-forceX, forceX), forceY.GetRandomWithin()), ForceMode2D.Impulse);
    }

    private IEnumerator DelayDisableRig() {
        yield return new WaitForSeconds(rigDelay.GetRandomWithin());
        rig.gravityScale = 0;
        isChasing = true;
        _spd = 0;
    }
}
