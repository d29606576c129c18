/*
 * Plays one particle explosion per requested position, either at once through MGUtils.PlayMultiFx
 * or batched until LateUpdate. In Start the original builds maxInstanceCount - 1 copies of itself.
 * Each frame it plays one queued position itself, hands further ones to those copies and drops the
 * rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGOneShotExplosion : MonoBehaviour
{
	public AudioClip[] acExp;
	public ParticleSystem psExp;

	[Tooltip("Maximum instances per frame")]
	public int maxInstanceCount=3;

	public bool useMultiFx;

	protected bool isClone = false;
	MGOneShotExplosion[] clones;

	void Start()
	{
		if (isClone == false && maxInstanceCount > 1)
		{
			MGDebug.Log(DevId.Syvaza, "Instantiate MGOneShotExplosion "+name+" with "+(maxInstanceCount-1)+" clones.");
			clones = new MGOneShotExplosion[maxInstanceCount-1];
			for (int i = 0; i < maxInstanceCount-1; i++)
			{
				clones[i] = Instantiate(gameObject).GetComponent<MGOneShotExplosion>();
				if(transform.parent!=null)
					clones [i].transform.SetParent (transform.parent);
				// Marking the copy before its own Start runs stops it from cloning again.
				clones[i].isClone = true;
			}
		}
	}

	List<Vector3> positions = new List<Vector3>();

	public void ExplodeAt(Vector3 pos)
	{
	    if (useMultiFx)
	    {
	        MGUtils.PlayMultiFx(psExp, new[]
	        {
	            new MGPair_Vector3_AudioClip( pos, acExp.Length > 0 ? acExp.GetRandomELement() : null)
	        });
	    }		
        else
	        positions.Add(pos);
	}

	protected void ActualExplodeAt(Vector3 pos)
	{
		transform.position = pos;
	    psExp.Play();
	}

	void LateUpdate()
	{
		if (positions.Count > 0)
		{
			var pos = positions.GetRandomElement();
			ActualExplodeAt(pos);
			if (isClone == false && positions.Count > 1 && clones!=null)
			{
				positions.Remove(pos);
				for (int i = 0; i < clones.Length; i++)
				{
					if (positions.Count == 0)
						break;
					pos = positions.GetRandomElement();
					clones[i].ActualExplodeAt(pos);
					positions.Remove(pos);
				}
			}
			// This caps bursts per frame: with maxInstanceCount 3 and five queued positions, three
			// play and two are dropped here.
			positions.Clear();
		}
	}
}
