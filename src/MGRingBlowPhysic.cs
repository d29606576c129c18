using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Bursts a ring of pieces. Blow stuns the owner at once, then waits blowDelay before the burst.
/// The burst plays psBlow and deactivates deactivateObjs. It then frees every piece into world
/// space with a Rigidbody2D, an impulse, and a random spin. Each piece shrinks away over four
/// seconds. If destroyDelay is positive, destroyObj is also destroyed after it.
/// </summary>
public class MGRingBlowPhysic : MonoBehaviour
{
    public AudioClip acInit;
    public MGBossController_OLD owner;
    public float stunDuration;
    public ParticleSystem psBlow;
    public AudioClip acBlow;
    public float blowDelay;
    public bool isBlownOnEnable;
	public bool isNonCircle;
	public bool destroyPiecesOnComplete = true;
	public Transform explosionCenter;
    public GameObject[] pieces;
    public float[] expTorque = new float[] {2f, 3f};
    public float expForce = 4f;
    public float expGrav;
    public GameObject[] deactivateObjs;
	public float destroyDelay;
	
	[Tooltip("Object to be destroyed on animation is completed.")]
	public GameObject destroyObj;

	private void OnEnable() 
	{
		if (isBlownOnEnable)
		{
			Blow();
		}
	}

	public void Blow()
	{
		StartCoroutine(DelayBlow());
	}

    IEnumerator DelayBlow()
    {
		// The stun is applied before the wait, so the owner is already stunned through the
		// wind-up.
		if (owner != null && stunDuration > 0f)
		{
			owner.ApplyStun(stunDuration);
		}

        yield return new WaitForSeconds(blowDelay);
        if (psBlow != null)
        {
            psBlow.Play(true);
        }
        foreach (GameObject obj in deactivateObjs)
        {
            obj.SetActive(false);
        }
        foreach (GameObject piece in pieces)
        {
            Animator[] anims = piece.GetComponentsInChildren<Animator>();
            foreach(Animator anim in anims)
            {
                // The Animators are disabled so that animation no longer sets the pieces'
                // transforms while physics and the shrink tween move them.
                anim.enabled = false;
            }
            // The piece is detached from its parent, so it moves on its own in world space.
            piece.transform.parent = null;
            piece.gameObject.SetActive(true);
            Rigidbody2D pRig = piece.GetOrAddComponent<Rigidbody2D>();
            pRig.gravityScale = expGrav;
            
            Vector3 dir;
			if (isNonCircle)
			{
				dir = new Vector3(MGUtils.GetRandomPosOrNeg(0.5f, 1f),
					MGUtils.GetRandomPosOrNeg(0.5f, 1f));
			}
			else
			{
				// In a ring, each piece flies along its own up axis. isNonCircle instead uses a
				// random diagonal with each part 0.5 to 1 in size.
				dir = piece.transform.up;
			}
            pRig.AddForce(dir * expForce * Random.Range(0.7f, 1f), ForceMode2D.Impulse);
            pRig.AddTorque( Random.value > 0.5f ? Random.Range(expTorque[0], expTorque[1]) : Random.Range(-expTorque[0], -expTorque[1]),
                ForceMode2D.Impulse);
                
            DOTween.To(() => piece.transform.localScale, x => piece.transform.localScale = x, Vector3.one * piece.transform.localScale.x * 0.001f, 4f).SetEase(Ease.InQuad).OnComplete(() => 
			{
				// With destroyPiecesOnComplete off, the shrunken pieces stay in the scene.
				if (destroyPiecesOnComplete)
					Destroy(piece.gameObject);
			});
        }

		// A destroyDelay of zero or less leaves destroyObj in place.
		if (destroyDelay > 0f)
		{
			StartCoroutine(DelayDestroy());
		}
    }

	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(destroyDelay);
		Destroy(destroyObj);
	}
}
