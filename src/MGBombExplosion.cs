/*
 * An explosion that runs on enable or on Explode. It grows its circle collider from 0.01 to full
 * scale over colExpandTime and keeps it on for colLifeTime. It despawns lifeTime seconds after
 * Explode.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MGBombExplosion : MonoBehaviour
{
	public ParticleSystem psExplosion;
	public CircleCollider2D col;
	public BulletController bulletCtrl;
	public AudioClip acExp;

	public bool explodeOnEnable = true;
	public float lifeTime = 3f;
	public float colLifeTime = 0.5f;
	public float colExpandTime = 0.25f;
	public float centerDmgMult = 1f;
	public BulletController bulletCtrlCenter;
	public ParticleSystem psExpCenter;

	void OnEnable()
	{
		if(explodeOnEnable)
		{
			Explode();
		}
	}

	public void Explode()
	{
		if(bulletCtrlCenter != null)
		{
			// The centre's damage is the main damage times the multiplier, e.g. dmg 20 with
			// centerDmgMult 1.5 gives 30.
			bulletCtrlCenter.dmg = bulletCtrl.dmg * centerDmgMult;
		}
		// Kills any running scale tween so a reused pooled explosion restarts from 0.01.
		col.transform.DOKill();
		col.transform.localScale = Vector3.one * 0.01f;
		col.enabled = true;
		col.transform.DOScale(1f, colExpandTime);
		psExplosion.Play();
		if(psExpCenter != null)
		{
			psExpCenter.Play();
		}
		StartCoroutine(DelayDespawn());
	}

	IEnumerator DelayDespawn()
	{		
		yield return new WaitForSeconds(colLifeTime);
		col.enabled = false;
		// With the defaults, the collider is on for 0.5s and the object despawns 3s after Explode.
		yield return new WaitForSeconds(lifeTime - colLifeTime);
		PoolUtils.Despawn(transform);		
	}
}
