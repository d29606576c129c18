/*
 * Plays a series of Animator states named prefix plus a variant index, each picked at random.
 * Every PlayNext call uses up one of the loops. When no loops are left, it plays finishState
 * instead. StartPlaying must run first, because it sets the loop count and fills the pool of
 * variants. With pseudo on, each pick is removed from the pool, and the pool is refilled once it
 * runs empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGRandomAnim : MonoBehaviour
{
	public bool pseudo = true;
	public int loops = 1;
	private int curLoops;
	public int variants;
	public int[] varMults;
	private int curVar;
	public string prefix;
	public string finishState;
	private List<int> availVars;
	public Animator anim;
	public ParticleSystem[] pss;

	public void StartPlaying()
	{
		curLoops = loops;
		InitAvailVars();
		PlayNext();
	}

	void InitAvailVars()
	{
		availVars = new List<int>();
		for (int i = 0; i < variants; i++)
		{
			// Weights apply only when varMults has exactly one entry per variant. For example,
			// with 2 variants and varMults {3, 1}, the pool is {0, 0, 0, 1}.
			if (varMults.Length == variants)
			{
				for (int v = 0; v < varMults[i]; v++)
				{
					availVars.Add(i);
				}
			}
			else
			{
				availVars.Add(i);
			}
		}
	}

	public void PlayNext()
	{
		if (curLoops > 0)
		{
			curLoops--;
			if (availVars.Count == 0)
				InitAvailVars();
			curVar = availVars.GetRandomElement();
			if (pseudo)
				availVars.Remove(curVar);
			anim.Play(prefix + curVar);

			// The particles are restarted so that each new variant begins its effects from
			// scratch.
			foreach (ParticleSystem ps in pss)
			{
				ps.Stop(true);
				ps.Play(true);
			}
		}
		else
		{
			StopPlaying();
			Finish();
		}
	}

	public void StopPlaying()
	{
		StopAllCoroutines();
		curLoops = 0;
	}
	
	public void Finish()
	{
		if (!string.IsNullOrEmpty(finishState))
		{
			anim.Play(finishState);
		}
	}
}
