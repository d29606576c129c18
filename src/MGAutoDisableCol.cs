using UnityEngine;
using System.Collections;

/// <summary>
/// Turns the collider on when the object is enabled and off again lifeTime seconds later.
/// </summary>
public class MGAutoDisableCol : MonoBehaviour
{
	public Collider2D col;
	public float lifeTime = 0.2f;

	IEnumerator DelayDisableCol()
	{
		col.enabled = true;
		yield return new WaitForSeconds(lifeTime);
		col.enabled = false;
	}

	void OnEnable()
	{
		StartCoroutine(DelayDisableCol());
	}

	void OnDisable()
	{
		// Coroutines stop when the object is disabled, so this line turns off a collider whose
		// timer never ran out.
		col.enabled = false;
	}
}
