/*
 * Starts a timer on each enable that runs lifeTime seconds. When it ends, the object is
 * deactivated, or returned to the pool if despawn is set. A lifeTime of zero or less skips the
 * timer.
 */
using UnityEngine;
using System.Collections;

public class MGAutoDisable : MonoBehaviour
{
	public float lifeTime;
	public bool despawn;

	void OnEnable()
	{
		if(lifeTime > 0f)
		{
			StartCoroutine(DelayDisable());
		}
	}

	IEnumerator DelayDisable()
	{
		yield return new WaitForSeconds(lifeTime);
		if (!despawn)
		{
			gameObject.SetActive(false);
		}
		else
		{
			PoolUtils.Despawn(transform);
		}
	}
}
