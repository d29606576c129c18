/*
 * Collects bombs from spawned bullets and sets them off one at a time, with a laser drawn from
 * this object to each bomb. DetonateAll starts one Detonate coroutine per bomb, spaced gap*gapMult
 * apart. Each coroutine removes its bomb from the list, draws the laser for that same span and
 * hurts the player if the laser crosses them. It then plays the impact effects and explodes the
 * bomb.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MGBombDetonator : MonoBehaviour
{
	public UbhBaseShot_OLD bombLauncher;
	public List<MGBomb> bombs = new List<MGBomb>();
	public float gap = 0.05f;
	public float gapMult = 1f;
	public bool isFiring;
	public LayerMask playerLayerMask;
	public float laserRadius = 0.1f;
	
	public AudioClip acShot;
	public AudioSource aSrcShot;
	public bool laserCanKill = true;
	public ParticleSystem fxMuzzle;
	public ParticleSystem fxImpact;
	public LineRenderer lrLaser;
	public MGLiteExplosion liteExp;	
	public Animator anim;
	public string endAnimId;

	public void DetonateAll()
	{
		StartCoroutine(_DetonateAll());
	}

	public void DetonateAll(System.Action onDone)
	{
		StartCoroutine(_DetonateAll(onDone));
	}

	IEnumerator _DetonateAll(System.Action onDone = null)
	{
		// This loop ends because each Detonate removes bombs[0] before its first yield. With gap
		// 0.05 and gapMult 2, three bombs go off 0.1s apart.
		while(bombs.Count > 0)
		{
			StartCoroutine(Detonate(bombs[0]));
			yield return new WaitForSeconds(gap * gapMult);
		}
		// Runs as soon as the last detonation has started, not after it ends.
		if (anim != null && !string.IsNullOrEmpty(endAnimId))
		{
			anim.Play(endAnimId, -1, 0);
		}
		isFiring = false;
		if (onDone != null)
		{
			onDone();
		}
	}

	IEnumerator Detonate(MGBomb bomb)
	{
		bombs.Remove(bomb);

		if(aSrcShot != null)
		{
			aSrcShot.Play();
		}

		fxMuzzle.Play();
		float endTime = Time.time + gap * gapMult;
		// The collider is searched on the bomb and its parents. Without one, the laser does no
		// harm.
		Collider2D bombCol = bomb.GetComponentInParent<Collider2D>();
		while(Time.time < endTime)
		{
			lrLaser.SetPosition(0, transform.position);
			lrLaser.SetPosition(1, bomb.transform.position);
			lrLaser.enabled = true;
			// The laser hurts the ship it crosses as the bomb it sets off does.
			Vector3 dir = bomb.transform.position - transform.position;
			// A hit is passed to the player as OnTriggerEnter2D with the bomb's collider. The
			// search stops at the first player hit in a frame but runs again every frame of the
			// laser.
			if(laserCanKill && bombCol != null) foreach (var hit in Physics2D.CircleCastAll(transform.position, laserRadius, dir, dir.magnitude, playerLayerMask))
			{
				if(hit.collider.gameObject == Player.Instance.gameObject)
				{
					Player.Instance.SendMessage("OnTriggerEnter2D", bombCol);
					break;
				}
			}
			yield return 0;
		}

		lrLaser.enabled = false;

		if(fxImpact != null)
		{
			fxImpact.transform.position = bomb.transform.position;
			fxImpact.Play();
		}

		if(liteExp != null)
		{
			liteExp.ExplodeAt(bomb.transform.position);
		}

		bomb.Explode();
	}

	void OnDisable()
	{
		// Coroutines stop when the object is disabled, so this hides a laser left on
		// mid-detonation.
		lrLaser.enabled = false;
	}

	public void OnUbhSpawnBomb(UbhBullet bullet)
	{
		// Searches inactive children too.
		MGBomb bomb = bullet.GetComponentInChildren<MGBomb>(true);
		if(bomb != null)
		{
			bombs.AddDistinct(bomb);
		}
	}
}
