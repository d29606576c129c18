/*
 * Repeatedly flies twn's transform along a from/to pair picked at random. DelayStart places the
 * transform at the pair's start and waits for delay. FlyBy then faces the transform along the
 * path, plays the position tween over flyDur, stretches each col's Y scale and clears the effects.
 * After gap seconds it rolls a new pair and starts FlyBy again, looping until it is stopped. With
 * pseudoRandom set, each pair is used once before the list refills. OnDisable stops the loop and
 * can restore the pose recorded in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

[System.Serializable]
public class MGVectorPair
{
	public Vector3 from;
	public Vector3 to;
}

public class MGRandomFlyBy : MonoBehaviour
{
	public bool runOnEnabled;
	public float delay = 0.5f;
	public float gap = 2f;
	public float flyDur = 1f;
	public bool pseudoRandom = true;
	public bool resetOnDisabled = true;
	public Transform[] cols;
	public MGTweenPosition twn;
	public MGVectorPair[] pairs;
	public MGAutoClearEffect[] effectClears;
	Tween[] twnScale;
	public float colScaleTo = 3f;
	List<MGVectorPair> curPairs;
	MGVectorPair curPair;
	Vector3 oriPos;
	Quaternion oriRot;

	void Awake()
	{
		oriPos = twn.transform.localPosition;
		oriRot = twn.transform.localRotation;
		if (cols.Length > 0)
		{
			// twnScale stays null when there are no cols, and the loop in FlyBy checks for that.
			twnScale = new Tween[cols.Length];
		}
	}

	void OnEnable()
	{
		if (runOnEnabled)
		{
			StartFlyBy();
		}
	}

	void OnDisable()
	{
		StopFlyBy();
		if (resetOnDisabled)
		{
			twn.transform.localPosition = oriPos;
			twn.transform.localRotation = oriRot;
		}
	}

	public void StartFlyBy()
	{
		curPairs = new List<MGVectorPair>(pairs);
		StartCoroutine(DelayStart());
	}

	public void StopFlyBy()
	{
		StopAllCoroutines();
		twn.Stop();
	}

	void RollNewPair()
	{
		// The list is refilled once every pair has been drawn, so no pair repeats within a round.
		if (curPairs.Count == 0)
			curPairs = new List<MGVectorPair>(pairs);
		curPair = curPairs[Random.Range(0, curPairs.Count)];
		if (pseudoRandom)
			curPairs.Remove(curPair);
	}

	IEnumerator DelayStart()
	{
		RollNewPair();
		twn.transform.localPosition = curPair.from;
		yield return new WaitForSeconds(delay);
		StartCoroutine(FlyBy());
	}

	Quaternion rotTarg;

	IEnumerator FlyBy()
	{
		// The transform is aimed from the end point back to the start point, in world space, with
		// Vector3.back as the up axis. Zeroing the x and y parts of the rotation leaves only a
		// turn about z.
		rotTarg = Quaternion.LookRotation(twn.transform.parent.TransformPoint(curPair.from) - twn.transform.parent.TransformPoint(curPair.to), Vector3.back);
		rotTarg.x = rotTarg.y = 0f;
		twn.transform.rotation = rotTarg;
		twn.from = curPair.from;
		twn.to = curPair.to;
		twn.duration = flyDur;
		twn.PlayForward(true);

		for (int i = 0; twnScale != null && i < twnScale.Length; i++)
		{
			// The previous scale tween is killed first so that two tweens never drive the same col
			// at once.
			if (twnScale[i] != null)
				twnScale[i].Kill();
			twnScale[i] = cols[i].DOScaleY(colScaleTo, flyDur);
		}

		foreach (MGAutoClearEffect mae in effectClears)
		{
			mae.Clear();
		}
		
		// gap is counted from the start of this flight, not from its end.
		yield return new WaitForSeconds(gap);
		RollNewPair();
		StartCoroutine(FlyBy());
	}
}
