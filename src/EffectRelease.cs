/*
 * Each time the object is enabled, waits time seconds of scaled game time and then returns it to
 * the pool with PoolUtils.Despawn; disabling the object first stops the wait.
 */
using UnityEngine;

public class EffectRelease : MonoBehaviour {
    public float time = 1;
    Transform mTransform;
    private void Awake()
    {
        mTransform = transform;
    }

    private void OnEnable()
    {
        StartCoroutine(DestroyAfferDelay(time));
    }

    System.Collections.IEnumerator DestroyAfferDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        PoolUtils.Despawn(mTransform);
    }
}
