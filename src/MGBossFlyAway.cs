/*
 * OnFinish destroys the boss body together with the outermost boss object.
 */
using UnityEngine;
using DG.Tweening;
public class MGBossFlyAway : MonoBehaviour 
{
	public GameObject body;
	[Tooltip("The outter-most parent of this boss. (the one with BossCampaign script, not the one with MGBossController_OLD script)")]
	public GameObject boss;
	public void OnFinish()
	{
		Destroy(body);
		Destroy(boss);
	}
}
