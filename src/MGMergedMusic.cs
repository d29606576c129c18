/*
 * Plays acHeader once, then after its length switches aSrc to acBody on loop; Stop cancels that
 * pending switch along with playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGMergedMusic : MonoBehaviour
{
	public AudioClip acHeader, acBody;
	public AudioSource aSrc;

	public bool playOnEnabled = true;

	void OnEnable () {
		if (playOnEnabled) {
			Play();
		}
	}

	public void Play() {
		aSrc.clip = acHeader;
		aSrc.loop = false;
		aSrc.Play();

		StartCoroutine( DelayBody(acHeader.length) );
	}

	public void Stop() {
		StopAllCoroutines();
		aSrc.Stop();
	}

	/// <summary>
	/// Waits the header's length before starting the looping body.
	/// </summary>
	IEnumerator DelayBody(float delay) {
		yield return new WaitForSeconds(delay);

		aSrc.clip = acBody;
		aSrc.loop = true;
		aSrc.Play();
	}
}
