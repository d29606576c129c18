/*
 * Runs a boss breakup one step per Next call. The first three calls detach random wings, and the
 * fourth starts the charge particles. The fifth stops them, blows off the remaining wings,
 * destroys the listed objects and fixes the boss animation's idle range at 3. Wings are gathered
 * once in Awake from the mirrored parts under the parent. Explode gives each piece a 2D rigidbody
 * with an upward impulse and random spin, then shrinks it over 1.5 seconds and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class MGBossES2019_P0_P1 : MonoBehaviour 
{
	public AudioClip acDetach;
	public AudioClip acExplode;
	public AudioClip acStarFish;
	private List<Transform> wings = new List<Transform>();
	public GameObject[] destroyObjs;
	public ParticleSystem psCharge;
	public ParticleSystem psExplosion;
	public ParticleSystem psDetach;
	public float expGrav;
	public float[] expTorque = new float[2]{2,3};
	public float expForce = 4;
	public string wingPath = "C/Sprite";
	private int index = 0;
	public Transform pieceContainer;
	private void Awake()
	{
		foreach(MGMirrorContainer mirrors in transform.parent.GetComponentsInChildren<MGMirrorContainer>(true))
		{
			foreach(Transform mirroredPart in mirrors.transform.GetChildren())
			{
				// A mirrored part without wingPath has no wing to detach and adds none.
				Transform wing = mirroredPart.Find(wingPath);
				if(wing != null) wings.Add(wing);
			}
		}

		// Detached pieces are reparented here, out of the boss hierarchy. When no container is
		// set, a new empty object at the origin is made.
		if(pieceContainer == null)
		{
			pieceContainer = new GameObject().transform;
			pieceContainer.position = Vector3.zero;
		}
	}
	public void Next()
	{
		switch(index)
		{
			case 0:
			case 1:
			case 2:
				DetachRandomWing();
				break;
			case 3:
				psCharge.Play(true);
				break;
			case 4:
				psCharge.Stop(true);
				if(acExplode!=null)
					StartCoroutine(PlayExplodeSound());
				Explode(psExplosion,wings.ToArray());
				foreach(var obj in destroyObjs) Destroy(obj);
				GetComponentInParent<MGBossController_OLD>().animEvent.idleRange = new int[]{3,3};
				break;
		}
		// After the fifth call the counter keeps rising, but no case matches.
		index++;
	}
	IEnumerator PlayExplodeSound()
	{
		for(int i=0;i<3;i++)
		{
			yield return new WaitForSeconds(0.005f);
		}
		if(acStarFish!=null)
			yield return new WaitForSeconds(0.005f);
	}
	public void DetachRandomWing()
	{
		var wing = wings.GetRandomElement();
		// Removing the wing keeps later calls and the final explosion from using it again.
		wings.Remove(wing);
		if(psDetach!=null)
			psDetach.transform.position = wing.position;
		Explode(psDetach,wing);
	}
	public void Explode(ParticleSystem ps,params Transform[] deadExpPieces)
    {
		if(ps!=null)
		{
			ps.gameObject.SetActive(true);
			ps.Play(true);
		}

		foreach (var piece in deadExpPieces)
		{
			if(piece == null) continue;
			// Skips pieces that are already hidden.
			if(piece.gameObject.activeSelf == false) continue;
			piece.SetParent(pieceContainer);
			Rigidbody2D rig = piece.gameObject.GetOrAddComponent<Rigidbody2D>();
			rig.gravityScale = expGrav;
			rig.AddForce(piece.up * expForce * Random.Range(0.7f,1.0f), ForceMode2D.Impulse);
			// The spin has a random sign and a magnitude between expTorque[0] and expTorque[1],
			// which is 2 to 3 by default.
			rig.AddTorque(Random.value > 0.5f ? Random.Range(expTorque[0], expTorque[1]) : Random.Range(-expTorque[0], -expTorque[1]), ForceMode2D.Impulse);
			DOTween.To(() => piece.localScale,x => piece.localScale = x, Vector3.one * 0.001f,1.5f)
				.SetEase(Ease.InSine)
				.OnComplete(()=>{
					if(piece != null) piece.gameObject.SetActive(false);
				});
		}
	}
}
