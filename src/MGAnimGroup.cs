/*
 * Plays a list of animations in order, starting each one and waiting its afterDelay times
 * shotDelayMult before the next. It restarts the sequence when loop is set. Play does nothing
 * outside the Playing state or while the owner's owner is jumping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MGAnimGroup : MonoBehaviour {
	public MGAnimEvent owner;
	public bool loop;
	public bool stopOnPlay;
	public List<MGAnimInfo> anims;
	public float shotDelayMult = 1f;

	public virtual void Play() {
		if(GameManager.state != GameManager.State.Playing || owner.owner.isJumping) return;

		// stopOnPlay also stops every listed animation; otherwise only the running sequence is
		// cancelled.
		if(stopOnPlay) Stop();
		else StopAllCoroutines();

		StartCoroutine(StartPlaying());
	}

	IEnumerator StartPlaying() {
		foreach(MGAnimInfo ai in anims) {
			ai.anim.Play();
			yield return new WaitForSeconds(ai.afterDelay * shotDelayMult);
		}

		if(loop) StartCoroutine(StartPlaying());
	}

	public virtual void Stop() {
		StopAllCoroutines();
		foreach(MGAnimInfo ai in anims)
			ai.anim.Stop();
	}
}

[System.Serializable]
public class MGAnimInfo {
	public MGAnimBase anim;
	public float afterDelay;
}
