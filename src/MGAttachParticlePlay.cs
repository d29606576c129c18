/*
 * Plays the listed particle systems, children included, on enable and stops them on disable, when
 * the matching flag is set.
 */
using UnityEngine;

public class MGAttachParticlePlay : MonoBehaviour {
	public ParticleSystem[] ps;
	public bool playOnEnable = true;
	public bool stopOnDisable = true;
	
	void OnEnable() {
		if(playOnEnable)
			foreach(ParticleSystem p in ps) p.Play(true);
	}
	
	void OnDisable() {
		if(stopOnDisable)
			foreach(ParticleSystem p in ps) p.Stop(true);
	}
}
