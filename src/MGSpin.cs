/*
 * Spins the object around z at actualSpeed degrees per second after startDelay, invoking onRefresh
 * each spinning frame and after every zeroing. Speed and direction are chosen again on each
 * enable.
 */
using UnityEngine;
using UnityEngine.Events;

public class MGSpin : MonoBehaviour
{
    public float startDelay;
    private float curDelay;
    public float speed = 1;
    public float[] randomOnEnable;
    public float[] randomDeadzone;
    public bool reverseOnNegX;
    private float actualSpeed = 1;
    public bool zeroOnEnable;
    public bool zeroOnDisable;

    public UnityEvent onRefresh;

    private void Update()
    {
        if (curDelay > 0)
        {
            curDelay -= Time.deltaTime;
            return;
        }
        if (actualSpeed != 0)
        {
            transform.Rotate(0, 0, Time.deltaTime * actualSpeed);
        }
        if (onRefresh != null)
        {
            onRefresh.Invoke();
        }
    }

    private void OnEnable()
    {
        if (randomOnEnable.Length == 2)
        {
            if (randomDeadzone.Length == 2)
            {
                // With a deadzone, a coin flip picks the negative or positive band, e.g. random
                // {-90, 90} and deadzone {-30, 30} give -90 to -30 or 30 to 90.
                speed = Random.value > 0.5f ?
                    Random.Range(randomDeadzone[0], randomOnEnable[0])
                    : Random.Range(randomDeadzone[1], randomOnEnable[1]);
            }
            else
            {
                speed = Random.Range(randomOnEnable[0], randomOnEnable[1]);
            }
        }
        curDelay = startDelay;
        // Objects left of x = 0 spin the other way when reverseOnNegX is set.
        actualSpeed = reverseOnNegX && transform.position.x < 0 ? -speed : speed;
        if (zeroOnEnable)
        {
            Zero();
        }
    }

    private void OnDisable()
    {
        if (zeroOnDisable && gameObject != null)
        {
            Zero();
        }
    }

    public void Restart()
    {
        Zero();
    }

    public void Zero()
    {
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        if (onRefresh != null)
        {
            onRefresh.Invoke();
        }
    }
}
