/*
 * Jitters a target along a direction around oriPos, switching side every gap seconds while
 * enabled. The static targets list lets only one shaker claim a transform at a time, and the
 * claimant releases it and restores oriPos on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MGAnimShake : MonoBehaviour {
	public Transform target;
	public Vector3 direction = Vector3.up;
	public float gap = 0.02f;
	public float distance = 0.05f;
	public Vector3 oriPos;
	public static List<Transform> targets = new List<Transform>();
	bool isUp;
	bool hasClaim;

	void OnEnable() {
		if(targets.Contains(target)) return;
		
		targets.Add(target);
		hasClaim = true;
		StartCoroutine(DelayMove());
	}

	IEnumerator DelayMove() {
		// With distance 0.05 the position alternates between oriPos plus and minus 0.05 times
		// direction.
		target.localPosition = oriPos + direction*(isUp ? distance : -distance);
		isUp = !isUp;

		yield return new WaitForSeconds(gap);

		StartCoroutine(DelayMove());
	}

	void OnDisable() {
		if(hasClaim) {
			hasClaim = false;
			targets.Remove(target);
			StopAllCoroutines();
			target.localPosition = oriPos;
		}
	}
}
