/*
 * Each call to QueueRevive waits delay seconds and then restores the target's health to maxHp. A
 * negative repeats value allows any number of revives.
 */
using UnityEngine;
using System.Collections;

public class MGAutoReviveEnemy : MonoBehaviour
{
	public Enemy target;
	public int repeats = -1;
	public float delay = 7f;

	public void QueueRevive()
	{
		if (repeats == 0)
		{
			return;
		}
		StartCoroutine(CorQueueRevive());
	}

	IEnumerator CorQueueRevive()
	{
		yield return new WaitForSeconds(delay);
		if (target != null)
		{
			target.health = target.maxHp;
		}
		// Negative counts are never decremented, so -1 means no limit. A positive count counts
		// down to 0, and at 0 QueueRevive starts no more revives.
		if (repeats > 0)
		{
			repeats--;
		}
	}
}
