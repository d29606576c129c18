/*
 * Hides or despawns target whenever this component is enabled, either immediately or after delay
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class MGDeactivateOnEnable : MonoBehaviour
{
    public GameObject target;
    public bool despawn;
    public float delay;

    void OnEnable()
    {
        // A zero or negative delay acts at once; Unity stops the delayed coroutine if this object
        // is disabled first.
        if (delay > 0)
        {
            StartCoroutine(Delay());
        }
        else
        {
            Deactivate();
        }
        
        
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(delay);
        Deactivate();
    }

    public void Deactivate()
    {
        // With no target nothing happens.
        if (target != null)
        {
            if (despawn)
            {
                PoolUtils.Despawn(target.transform, false);
            }
            else
            {
                target.SetActive(false);
            }
        }
    }
}
