/*
 * Rotates the transform locally toward `to`, optionally picking the from/to pair at random from a
 * list and scaling the duration by an Animator's speed. Play computes the duration, randomizes
 * when autoRandomize is on, cancels an active tween, optionally snaps to `from`, then starts the
 * rotation.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

/*
 *	Tweens this transform rotation from a random pair.
*/

public class MGTweenRotation : MonoBehaviour 
{
	public List<MGRotationPair> randomPairs;
	public bool autoRandomize = true;
	public bool procRandom = true;

	public Vector3 from;
	public Vector3 to;
	public float duration = 1;
	public bool playOnEnable = true;
	public bool fromStart = true;
	
	public RotateMode rotateMode;
	public Animator relativeAnimSpeed;
	
	private float curDuration;
	
	private Tween twn;
	private List<MGRotationPair> currentPairs;

	private void OnEnable()
	{
		if (playOnEnable)
			Play();
	}

	public void Randomize()
	{
		if (randomPairs != null)
		{
			// The working pool is refilled from randomPairs whenever it is empty; with procRandom
			// each pick is removed, so three pairs are each used once before the pool refills on
			// the fourth call.
			if (currentPairs == null || currentPairs.Count == 0)
				currentPairs = new List<MGRotationPair>(randomPairs);

			if (currentPairs != null && currentPairs.Count > 0)
			{
				MGRotationPair pair = currentPairs.GetRandomElement();
				from = pair.from;
				to = pair.to;

				if (procRandom)
					currentPairs.Remove(pair);
			}
		}

		if (!autoRandomize && twn != null && twn.IsActive()) twn.Kill();

		// When not automatic, reset from right away.
		if (!autoRandomize && fromStart)
			transform.localRotation = Quaternion.Euler(from);
	}

	public void Play()
	{
		// Duration is divided by the animator speed, so 1 second at speed 2 gives 0.5 seconds.
		if (relativeAnimSpeed != null)
		{
			// Ignore if the animator has 0 speed.
			if (relativeAnimSpeed.speed == 0)
			{
				Debug.LogError("ERROR: Relative anim speed is zero, cannot divide.");
				return;
			}

			// Proportional to animation speed
			curDuration = duration / relativeAnimSpeed.speed;
		}
		else
			curDuration = duration;

		if (autoRandomize)
			Randomize();
		
		if (twn != null && twn.IsActive()) twn.Kill();

		if (fromStart)
			transform.localRotation = Quaternion.Euler(from);
		
		twn = transform.DOLocalRotate(to, curDuration, rotateMode);
	}
}

[Serializable]
public class MGRotationPair
{
	public Vector3 from;
	public Vector3 to;
}
