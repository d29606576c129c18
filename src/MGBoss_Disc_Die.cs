/*
 * Points each assigned beam animator at the player's transform and activates it.
 */
using UnityEngine;

public class MGBoss_Disc_Die : MonoBehaviour
{
	public LineBeamAnimator[] lbas;

	public void Play()
	{
		foreach (LineBeamAnimator l in lbas)
		{
			l.endObj = PlayerController.Instance.transform;

			l.gameObject.SetActive(true);
		}
	}

}
