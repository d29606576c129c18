/*
 * Shows a boss dialog panel, first copying strContent into its text when both exist, and can hide
 * the avatar of the dialog animation found among the panel's children.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class MGBossDialog : MonoBehaviour {
	public string strContent;
	public Text txtContent;
	public GameObject objUI;
	public bool hideAvatar;
	public void Show()
	{
		if(txtContent!=null && !string.IsNullOrEmpty(strContent))
		{
			txtContent.text = strContent;
		}
		objUI.SetActive(true);
		if(hideAvatar) objUI.GetComponentInChildren<MGAnimEventDialog>(true).ShowAvatar(false);
	}
}
