/*
 * A pooled lightning ball that glides toward targetPos. Flicker enables its collider for
 * flickerDur seconds. Explode stops the glow, plays the blast with the collider on, and returns
 * the ball to the pool after explosionDur. Every enable resets the collider and line to off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MGBossLightningMatrix_Ball : MonoBehaviour 
{
	public float explosionDur = 2.0f;
	public float flickerDur = 1.0f;
	public float moveSpeed = 2.0f;
	public ParticleSystem fxBall;
	public ParticleSystem fxExplosion;
	public ParticleSystem fxFlicker;
	public LineRenderer lrDetonate;
	public Collider2D col;
	public Vector3 targetPos;

	public void Flicker()
	{
		if(!isActiveAndEnabled) return;
		fxFlicker.Play(true);
		col.enabled = true;
		StartCoroutine(DelayDisableCol());
	}
	IEnumerator DelayDisableCol()
	{
		yield return new WaitForSeconds(flickerDur);
		col.enabled = false;
	}
	public void Explode()
	{
		if(!isActiveAndEnabled) return;
		fxBall.Stop(true);
		fxExplosion.Play(true);
		col.enabled = true;
		StartCoroutine(DelayDestroy());
	}
	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(explosionDur);
		col.enabled = false;
		PoolUtils.Despawn(transform);
	}

	void LateUpdate()
	{
		if(transform.position!=targetPos)
            transform.position = Vector3.Lerp(transform.position, targetPos, Time.fixedDeltaTime * moveSpeed);
	}

    private void OnEnable()
    {
        col.enabled = false;
        lrDetonate.enabled = false;
        fxBall.Play(true);
    }
}
