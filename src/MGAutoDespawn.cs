/*
 * Returns the object to the pool lifeTime seconds after each enable. A lifeTime of zero or less
 * starts no timer.
 */
using UnityEngine;
using System.Collections;

public class MGAutoDespawn : MonoBehaviour
{
	public float lifeTime;

	void OnEnable()
	{
		if(lifeTime > 0)
		{
			StartCoroutine(DelayDespawn());
		}
	}

	IEnumerator DelayDespawn()
	{
		yield return new WaitForSeconds(lifeTime);
		PoolUtils.Despawn(transform);
	}
}
