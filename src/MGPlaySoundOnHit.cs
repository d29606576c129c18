/*
 * Plays a sound when hit, on trigger entry if useTrigger is set and on collision otherwise.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MGPlaySoundOnHit : MonoBehaviour
{
	public AudioClip ac;
	public AudioSource asrc;
	public bool oneShot;
	public bool useTrigger;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (useTrigger)
		{
			Play();
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (!useTrigger)
		{
			Play();
		}
	}

	public void Play()
	{
		// With a source, oneShot chooses between the source's own clip and ac; without one, ac
		// plays through MGUtils.
		if (asrc != null)
		{
			if (oneShot == false)
				asrc.Play();
			else if (ac != null)
			{
				asrc.PlayOneShot(ac);
			}
		}
		else if (ac != null)
		{
			MGUtils.PlayAudioClipAt(ac);
		}
	}
}
