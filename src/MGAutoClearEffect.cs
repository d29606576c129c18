/*
 * Clears a particle system and all trail renderers when the object is disabled. When resetOnEnable
 * is set, it also clears them and restarts the particles on enable.
 */
using UnityEngine;

public class MGAutoClearEffect : MonoBehaviour
{
	public bool resetOnEnable;
	public ParticleSystem ps;
	public TrailRenderer[] trs;

	void OnEnable()
	{
		if (resetOnEnable)
		{
			Clear();
			if(ps != null)
			{
				ps.Play();
			}
		}
	}

	void OnDisable()
	{
		Clear();
	}

	public void Clear()
	{
		if (ps != null)
		{
			ps.Clear();
		}
		foreach (TrailRenderer tr in trs)
		{
			tr.Clear();
		}
	}
}
