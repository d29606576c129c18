/*
 * A damage area that hits everything in a circle on every physics step while damage is on. On
 * enable, a coroutine plays the zone effect. When lifeTime is positive, the coroutine turns damage
 * off after lifeTime, waits fadeOutDur while the effect stops, and despawns the object to the
 * pool. With a lifeTime of zero or less, the zone stays until something else removes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGBurningZone : MonoBehaviour
{
	public ParticleSystem fxZone;
	public ParticleSystem fxImpact;
	public LayerMask targetMask;
	public float radius = 2f;
	public float fadeOutDur = 1f;
	[Tooltip("If zero, does not automatically despawn.")]
	public float lifeTime = 3f;
	public float dmgPerSec = 10f;

	private float dmgPerTick;
	private bool dmgEnabled = true;
	public AudioClip acExplode;

	void OnEnable()
	{
		StartCoroutine(Delay());
	}

	IEnumerator Delay()
	{
		if (fxZone != null)
			fxZone.Play(true);

		dmgEnabled = true;

		if(lifeTime > 0)
		{
			yield return new WaitForSeconds(lifeTime);

			dmgEnabled = false;

			if (fxZone != null)
				fxZone.Stop(true);

			yield return new WaitForSeconds(fadeOutDur);

			PoolUtils.Despawn(transform);
		}
	}

	private void FixedUpdate()
	{
		if (!dmgEnabled)
			return;

		Cast();
	}

	private Collider2D[] hitCols;
	private Enemy enemy;
	private Stone stone;

	public void Cast()
	{
		// Spreads damage over fixed steps. For example, 10 per second at 0.02-second steps gives
		// 0.2 per step.
		dmgPerTick = dmgPerSec * Time.fixedDeltaTime;

		hitCols = Physics2D.OverlapCircleAll(transform.position, radius, targetMask);

		foreach (Collider2D col in hitCols)
		{
			enemy = col.GetComponent<Enemy>();

			// Enemy is checked first, so a collider carrying both an Enemy and a Stone damages
			// only the Enemy.
			if (enemy != null)
			{
				enemy.TakeDamageByLazer(dmgPerTick);
			}
			else
			{
				stone = col.GetComponent<Stone>();

				if (stone != null)
				{
					stone.TakeDamageByLaser(dmgPerTick);
				}
			}

			// The impact effect is restarted once for each collider in range.
			if (fxImpact != null)
				fxImpact.Play(true);
		}
	}

}
