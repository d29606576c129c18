/*
 * Plays the particle system while the object is enabled and stops it on disable.
 */
using UnityEngine;

public class MGAutoPlayParticle : MonoBehaviour
{
	public ParticleSystem ps;

	void OnEnable()
	{
		if(ps != null)
		{
			ps.Play();
		}
	}

	void OnDisable()
	{
		if(ps != null)
		{
			ps.Stop();
		}
	}
}
