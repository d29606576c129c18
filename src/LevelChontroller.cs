/*
 * Refreshes level or wave labels once per second. Start tints the labels red in special mode and
 * schedules UpdateText through InvokeRepeating. UpdateText shows the current wave from
 * LevelManager in endless or special mode, and otherwise shows GameManager.levelScene, divided by
 * four during a boss campaign.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelChontroller : MonoBehaviour
{
	public Text txtLevel;
	public TextMesh txtMesh;
	public Text mesh;

	private float time = 0;
	private int fps = 0;
	private int lfps = 0;

	public bool endless = false;

	void Start ()
	{
		if (ItemManager.isSpecialMode) 
		{
			txtLevel.color = Color.red;
			mesh.color = Color.red;
		}

		InvokeRepeating ("UpdateText", 0, 1);
		if (txtLevel != null) {
			txtLevel.text = "Level:";
		}
	}

	private void UpdateText()
	{
		if (endless || ItemManager.isSpecialMode) 
		{
			// Waves below 10 get a leading zero, so wave 7 shows as 07 and wave 12 shows as 12.
			if (LevelManager.Instance.GetWave () < 10) {
				if (txtMesh != null) {
					txtMesh.text = String.Format("0{0}", LevelManager.Instance.GetWave().ToString());
				}
				if (mesh != null) {
					mesh.text = String.Format("0{0}", LevelManager.Instance.GetWave().ToString());
				}
			} else {
				if (txtMesh != null) {
					txtMesh.text = LevelManager.Instance.GetWave().ToString();
				}
				if (mesh != null) {
					mesh.text = LevelManager.Instance.GetWave().ToString();
				}
			}
		} else 
		{
			if(GameManager.Instance != null && GameManager.Instance.bossCampaign)
			{
				if (txtMesh != null) {
					txtMesh.text = (GameManager.levelScene /4).ToString();
				}
				if (mesh != null) {
					// Integer division groups four scenes per number. Past scene 72 mesh shows one
					// less, so scene 76 gives 19 but shows 18.
					int wave = GameManager.levelScene/4;
					if(GameManager.levelScene>72)
					{
						wave --;
					}
					mesh.text = wave.ToString();
				}
			}
			else
			{
				if (txtMesh != null) {
					txtMesh.text = GameManager.levelScene.ToString ();
				}
				if (mesh != null) {
					mesh.text = GameManager.levelScene.ToString ();
				}
			}

		}
    }
}
