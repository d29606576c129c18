/*
 * Fires one shared shot object from a set of points in turn, moving it to each point and
 * optionally rotating it before it fires. StartShooting sets the gap between shots: a positive
 * fixedGap also makes the passes repeat until StopShooting, otherwise totalShotDur is split evenly
 * so one pass takes that long. Each pass copies the point list and shuffles it if asked. With
 * hasLinger, the firing point's own particle system plays after each shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGShuffleShot : MonoBehaviour
{
	[Tooltip("Either shuffled or sequenced.")]
	public bool isShuffled = true;
	[Tooltip("Skip inactive shot points.")]
	public bool skipInactive = true;
	[Tooltip("If set, totalShotDur won't be used. Infinite loops till StopShooting is called.")]
	public float fixedGap;
	[Tooltip("If set, gap will be calculated so that all shot points will be cycled through once.")]
	public float totalShotDur = 2f;
	public float fixedGapMult = 1f;

	[Tooltip("Rotate every shot within two angles.")]
	public float[] randomAngle;
	[Tooltip("From which points shots will be fired.")]
	public Transform[] shotPoints;
	public bool useLocalAngle;
	public float rotationOffset;
	public bool hasLinger;

	/// <summary>
	/// Built in Awake only when hasLinger is set, mapping each point to its own ParticleSystem.
	/// </summary>
	Dictionary<Transform, ParticleSystem> psLingers;

	float gap = 0.2f;
	public UbhBaseShot_OLD shot;
	List<Transform> curShotPoints;
	int shotIndex;

	void Awake()
	{
		if (hasLinger)
		{
			psLingers = new Dictionary<Transform, ParticleSystem>();
			foreach (Transform shotPoint in shotPoints)
			{
				psLingers.Add(shotPoint, shotPoint.GetComponent<ParticleSystem>());
			}
		}
	}

	public void StartShooting()
	{
		// Stopping first means a repeated call restarts the sequence instead of running a second
		// one beside it.
		StopAllCoroutines();
		if (fixedGap > 0)
		{
			gap = fixedGap;
		}
		else
		{
			// For example, totalShotDur 2 over 8 points gives a 0.25 s gap.
			gap = totalShotDur / shotPoints.Length;
		}
		StartCoroutine(_StartShooting());
	}

	public void StopShooting()
	{
		StopAllCoroutines();
	}

	IEnumerator _StartShooting()
	{
		curShotPoints = new List<Transform>(shotPoints);
		if (isShuffled)
		{
			curShotPoints.Shuffle();
		}
		foreach (Transform point in curShotPoints)
		{
			if (point != null)
			{
				if (!skipInactive || point.gameObject.activeInHierarchy)
				{
					ShootFrom(point);
				}
			}
			// The wait follows every slot, even a skipped point, so each point keeps one gap of
			// time.
			yield return new WaitForSeconds(gap);
		}
		
		if (fixedGap > 0)
		{
			// Each repeat starts a new coroutine, which copies and reshuffles the points.
			StartCoroutine(_StartShooting());
		}
	}

	void ShootFrom(Transform point)
	{
		shot.transform.position = point.position;
		// A two-entry randomAngle wins over useLocalAngle; with neither set, the shot keeps its
		// previous rotation.
		if (randomAngle.Length == 2)
		{
			shot.transform.localRotation = Quaternion.Euler(0, 0, randomAngle.GetRandomWithin());
		}
		else if (useLocalAngle)
		{
			// For example, a point at z 90 with offset 15 fires at z 105.
			shot.transform.rotation = rotationOffset != 0 
				? Quaternion.Euler(point.eulerAngles.x, point.eulerAngles.y, point.eulerAngles.z + rotationOffset) : point.rotation;
		}
		shot.Shot();

		if (hasLinger)
		{
			psLingers[point].Play(true);
		}
	}

	public void ShootFromIndex(int index)
	{
		// Unlike a pass, this does not check for null or inactive points.
		ShootFrom(shotPoints[index]);
	}
}
