/*
 * Each physics step, deactivates the object once it is farther from the world origin than
 * GameManager's screen half-extents plus a per-axis offset margin.
 */
using UnityEngine;

public class MGAutoDisableOffScreen : MonoBehaviour
{
	public Vector2 offset;

	void FixedUpdate()
	{
		if(Mathf.Abs(transform.position.x) > GameManager.screenHalfWidth + offset.x
			|| Mathf.Abs(transform.position.y) > GameManager.screenHalfHeight + offset.y)
		{
			gameObject.SetActive(false);
		}
	}
}
