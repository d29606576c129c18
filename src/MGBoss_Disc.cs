/*
 * Turns a disc container between quarter-turn positions, one per entry in mainShotSets, and plays
 * the shot set facing out at each stop. The cycle runs in a loop. PlayShotSet plays
 * mainShotSets[curRound] and passes OnCompletePlayShotSet as its callback, which starts
 * GoToNextRound. That coroutine picks the next index that still has a live set, tweens
 * rotContainer to it and fires every buffer set. When the tween finishes, OnCompleteRotation
 * restores the owner's rotation speed multiplier and, after restDuration, plays the next set. Die
 * breaks the loop by stopping coroutines and the tween, then rotates back to zero and deactivates
 * the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MGBoss_Disc : MonoBehaviour
{
	public MGBossController_OLD owner;
	public Transform rotContainer;
	public bool useRotSpeed;
	public bool canRev;

	public List<MGBossShotSet> mainShotSets = new List<MGBossShotSet>();
	public List<MGBossShotSet> bufferShotSets = new List<MGBossShotSet>();

	public float rotDuration = 8f;
	private float rotSpeed = 8f;

	public float restDuration = 1f;
	private float roundRotation = 450f;

	private int curRound = 0;

	private Tween twn;

	private float curRotation = 0f;
	private float oldRotation;

	private bool isRev;

	/// <summary>
	/// Walks from curRound in the given direction and wraps at either end. It takes Count-1 steps,
	/// so it checks every other index once but never curRound itself. It returns the first index
	/// whose set reports a non-negative first-alive value, or curRound if none does. For example,
	/// with 4 sets and curRound 3 going forward, it checks indices 0, 1 and 2 in that order.
	/// </summary>
	public int GetNextAlive(bool isRev)
	{
		int next = curRound;
		int totalRound = mainShotSets.Count - 1;

		if (!isRev)
		{
			for (int i = 0; i < totalRound; i++)
			{
				if (next < totalRound)
				{
					next++;
				}
				else
				{
					next = 0;
				}

				if (mainShotSets[next].GetFirstAlive() >= 0)
				{
					return next;
				}
			}
		}
		else
		{
			for (int i = 0; i < totalRound; i++)
			{
				if (next > 0)
				{
					next--;
				}
				else
				{
					next = totalRound;
				}

				if (mainShotSets[next].GetFirstAlive() >= 0)
				{
					return next;
				}
			}
		}

		return curRound;
	}

	public IEnumerator GoToNextRound()
	{
		yield return 0;

		// If a rotation is still playing, the coroutine stops here, so overlapping callbacks
		// cannot start a second rotation.
		if (twn != null && twn.IsPlaying())
			yield break;

		yield return new WaitForSeconds(restDuration);

		// The owner's rotation speed multiplier stays at zero for the whole turn. DelayRecoverBeam
		// sets it back to 1 once the tween completes.
		owner.animEvent.OnSetRotSpeedMult(0f);

		if (canRev)
		{
			isRev = (UnityEngine.Random.value > 0.5f) ? true : false;
		}
		else
		{
			isRev = false;
		}

		curRound = GetNextAlive(isRev);

		Debug.LogError("to index: " + curRound);

		if (twn != null && twn.IsActive())
			twn.Kill();

		Quaternion targetRot;

		targetRot = Quaternion.Euler(0f, 0f, -(curRound * 90));

		float deltaAngle = Mathf.DeltaAngle(rotContainer.localRotation.eulerAngles.z, targetRot.eulerAngles.z);

		// For a target exactly opposite, DeltaAngle returns +180. Half the time it is flipped to
		// -180, so the disc can turn either way.
		if (Mathf.RoundToInt(deltaAngle) == 180)
		{
			if (Random.value < 0.5f)
			{
				deltaAngle = -180;
			}
		}

		// Adds one extra full turn in the direction of travel. For example, from 0 to index 1
		// (target -90, read back as 270), DeltaAngle is -90, so curRotation = 0 - 90 - 360 = -450.
		curRotation = rotContainer.localRotation.eulerAngles.z + deltaAngle + (deltaAngle > 0f ? 360 : -360);

		if (!useRotSpeed)
		{
			twn = rotContainer.DOLocalRotate(new Vector3(0, 0, curRotation), rotDuration, RotateMode.FastBeyond360)
				.SetEase(Ease.InOutQuad)
				.OnComplete(OnCompleteRotation);
		}
		else
		{
			// In speed mode, the speed in degrees per second is set so that a 450-degree turn
			// lasts rotDuration (450 / 8 = 56.25). Larger or smaller turns then take
			// proportionally longer or shorter.
			rotSpeed = roundRotation / rotDuration;

			twn = rotContainer.DOLocalRotate(new Vector3(0, 0, curRotation), rotSpeed, RotateMode.FastBeyond360)
				.SetSpeedBased()
				.SetEase(Ease.InOutQuad)
				.OnComplete(OnCompleteRotation);
		}

		FireBuffers();
	}

	public void FireBuffers()
	{
		foreach (MGBossShotSet m in bufferShotSets)
		{
			m.Play(null);
		}
	}

	public void OnCompleteRotation()
	{
		StartCoroutine(DelayRecoverBeam());
		StartCoroutine(_OnCompleteRotation());
	}

	private IEnumerator _OnCompleteRotation()
	{
		yield return new WaitForSeconds(restDuration);
		PlayShotSet();
	}

	private IEnumerator DelayRecoverBeam()
	{
		yield return new WaitForSeconds(0.1f);
		owner.animEvent.OnSetRotSpeedMult(1f);
	}

	public void PlayShotSet()
	{
		owner.animEvent.OnShotSwitchTo();

		mainShotSets[curRound].Play(OnCompletePlayShotSet);


	}

	public MGBossShotSet GetCurrentShotSet()
	{
		return mainShotSets[curRound];
	}

	public void OnCompletePlayShotSet()
	{
		StartCoroutine(GoToNextRound());
	}

	public void Die()
	{
		StopAllCoroutines();

		owner.animEvent.OnSetRotSpeedMult(1f);

		if (twn != null && twn.IsActive())
			twn.Kill();

		twn = rotContainer.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast)
			.SetEase(Ease.InOutQuad)
			.OnComplete(OnCompleteDie);
	}

	public void OnCompleteDie()
	{
		gameObject.SetActive(false);
	}

}
