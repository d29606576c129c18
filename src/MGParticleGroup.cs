/*
 * Plays or stops every particle system in pss together, and can do so on its own when the
 * component is enabled or disabled.
 */
using UnityEngine;

public class MGParticleGroup : MonoBehaviour
{
    public bool playOnEnable;
    public bool stopOnDisable;
    public ParticleSystem[] pss;

    public void Play()
    {
	    foreach (var ps in pss)
	    {
	        ps.Play();
	    }
    }

    public void Stop()
    {
	    foreach (var ps in pss)
	    {
	        ps.Stop();
	    }
    }

    void OnEnable()
    {
        if (playOnEnable)
            Play();
    }

    void OnDisable()
    {
        if (stopOnDisable)
            Stop();
    }
}
