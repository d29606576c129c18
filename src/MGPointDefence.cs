/*
 * While activated, checks every interval seconds for an enemy bullet within radius and destroys
 * the one found. It turns the turret toward the bullet, shows a laser line for laserDur, and plays
 * muzzle and explosion effects. Update keeps the laser's start on this object and eases the turret
 * back toward 90 degrees.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGPointDefence : MonoBehaviour
{
	public bool isActivated;
	public LayerMask projectileMask;
	public float radius = 1.5f;
	public float interval = 0.02f;
	public float laserDur = 0.05f;
	public Transform turret;
	public ParticleSystem fxMuzzle;
	public GameObject fxScan;
	public LineRenderer lrLaser;
	public ParticleSystem fxProjExp;
	public AudioClip acShot;


	Coroutine corScan;
	Coroutine corLaser;
	Quaternion defaultTurretRot = Quaternion.Euler(0, 0, 90);

	public void Activate (bool isOn)
	{
		isActivated = isOn;
		fxScan.SetActive(isOn);
		turret.gameObject.SetActive(isOn);

		// Stops the running scan chain before any restart, so only one chain runs.
		if (corScan != null) StopCoroutine(corScan);
		if (isOn)
		{
			corScan = StartCoroutine(StartScan());
		}
	}

	IEnumerator StartScan()
    {
		Scan();
		yield return new WaitForSeconds(interval);
		// Each pass starts the next one and stores its handle, so Activate can stop the newest
		// link.
		corScan = StartCoroutine(StartScan());
    }

	private void Update()
	{
		if (lrLaser.enabled)
		{
			lrLaser.SetPosition(0, transform.position);
		}

		turret.localRotation = Quaternion.Lerp(turret.localRotation, defaultTurretRot, Time.deltaTime * 5);
	}

	public void Scan ()
	{
		// A zero-length cast works as an overlap test and reports only one collider.
		RaycastHit2D hit = Physics2D.CircleCast(transform.position, radius, Vector2.up, 0, projectileMask);
		if (hit.collider != null)
        {
			EBull eBull = hit.collider.gameObject.GetComponent<EBull>();
			if (eBull != null)
            {
				DestroyProjectile(eBull);
            }
        }
	}

	public void DestroyProjectile (EBull ebull)
    {
		turret.LookAt2D(ebull.transform);
		fxMuzzle.Play();

		lrLaser.SetPosition(0, transform.position);
		lrLaser.SetPosition(1, ebull.transform.position);
		lrLaser.enabled = true;
		
		// Restarts the hide timer, so rapid hits keep the laser visible.
		if (corLaser != null) StopCoroutine(corLaser);
		corLaser = StartCoroutine(DisableLaser());
		fxProjExp.transform.position = ebull.transform.position;
		fxProjExp.Play();
		ebull.HitFlore();
    }

	IEnumerator DisableLaser ()
    {
		yield return new WaitForSeconds(laserDur);
		lrLaser.enabled = false;
    }
}
