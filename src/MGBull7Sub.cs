/*
 * Applies a colour skin, chosen by index, to a particle ball and a trail material. The first
 * instance to wake becomes the static instance and owns the list. Only that instance sets the
 * shared trail material's tint. Instances add themselves to the list only while
 * MGDebugHotkey.instance exists. RefreshAll reapplies the current spaceship-7 skin to every listed
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGBull7Sub : MonoBehaviour
{
	public static MGBull7Sub instance;
	public Material trailMat;
	public ParticleSystem ball;
	public Color[] mainColors;
	public Color[] trailColors;
	public int skinIndex = 0;
	[HideInInspector]
	public List<MGBull7Sub> b7subs;

	private ParticleSystem.MainModule psMain;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			b7subs = new List<MGBull7Sub>();
		}

		psMain = ball.main;

		SetSkin(ItemManager.indexSkinSpaceship7, true);

		if (MGDebugHotkey.instance != null)
		{
			instance.b7subs.Add(this);
		}
	}

	public void SetSkin(int index, bool forced = false)
	{
		if (skinIndex == index && !forced)
			return;

		skinIndex = index;

		if (instance == this)
		{
			trailMat.SetColor("_TintColor", trailColors[index]);
		}

		// The index must be valid in both mainColors and trailColors.
		psMain.startColor = mainColors[index];
	}

	public static void RefreshAll()
	{
		if (instance == null || instance.b7subs == null)
			return;

		foreach (MGBull7Sub sub in instance.b7subs)
		{
			sub.SetSkin(ItemManager.indexSkinSpaceship7, true);
		}
	}

}
