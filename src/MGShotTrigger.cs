/*
 * Fires a shot on demand, hides the listed objects and destroys the linked enemy, either at once
 * or after desDelay seconds with its collider switched off in the meantime. OnEnable shows the
 * objects again, re-enables the collider and picks a random animator speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGShotTrigger : MonoBehaviour
{
	public UbhBaseShot_OLD shot;
	public Enemy desOnFire;
	public float desDelay;
	public Collider2D desCol;
	public GameObject[] disableOnFire;
	public float[] randomSpeed;
	public Animator anim;

	public void Fire()
	{
		shot.Shot();
		foreach (GameObject g in disableOnFire)
		{
			g.SetActive(false);
		}
		if (desOnFire != null)
		{
			if (desDelay > 0)
			{
				StartCoroutine(DelayDes());
			}
			else
			{
				desOnFire.Des();
			}
		}
	}

	void OnEnable()
	{
		if (desCol != null)
		{
			desCol.enabled = true;
		}
		foreach (GameObject g in disableOnFire)
		{
			g.SetActive(true);
		}
		if (randomSpeed.Length == 2)
		{
			// With randomSpeed {0.8, 1.2} the animator plays at a random speed in that range; any
			// other array length leaves the speed alone.
			anim.speed = Random.Range(randomSpeed[0], randomSpeed[1]);
		}
	}

	IEnumerator DelayDes()
	{
		// The collider stays off for the whole delay before the enemy is destroyed.
		if (desCol != null)
		{
			desCol.enabled = false;
		}
		yield return new WaitForSeconds(desDelay);
		desOnFire.Des();
	}
}
