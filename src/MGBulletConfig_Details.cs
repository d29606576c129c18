/*
 * Mirrors most of the sprite arrays of an MGBulletConfig so that they can be edited on a separate
 * object and copied across. Two context menu commands copy the fields in either direction. Each
 * copy assigns array references, so afterwards both components share the same arrays, and editing
 * an element on one changes the other. The fields not mirrored here keep their own values:
 * imageBullMini, typeScale, hitBoxes, ship6_bullExp_sprites and ship10_bullArrow_sprites. The
 * instance getter loads the MG/MGBulletConfig_Details prefab from Resources on first access and
 * caches the component from that asset.
 */
using UnityEngine;

public class MGBulletConfig_Details : MonoBehaviour
{
	public static MGBulletConfig_Details _instance;
	public static MGBulletConfig_Details instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Resources.Load<GameObject>("MG/MGBulletConfig_Details").GetComponent<MGBulletConfig_Details>();
				_instance.gameObject.name = "MGBulletConfig_Details";
			}

			return _instance;
		}
	}
	/// <summary>
	/// Both copy commands do nothing while this is unset.
	/// </summary>
	public MGBulletConfig config;
	
	public Sprite[] imageBull;

	public Sprite[] ship1_bull_sprites;

	public Sprite[] ship2_bull_sprites;

	public Sprite[] ship3_bull_sprites;

	public Sprite[] ship4_bullMain_sprites;
	public Sprite[] ship4_bullSub_sprites;

	public Sprite[] ship5_bullSub_sprites;

	public Sprite[] ship6_bullMain_sprites;
	public Sprite[] ship6_bullSub_sprites;

	public Sprite[] ship7_bullMain_sprites;

	public Sprite[] ship8_bullMain_sprites;
	public Sprite[] ship8_bullSub_sprites;

	public Sprite[] ship9_bullSub_sprites;
	public Sprite[] ship9_bullHoming_sprites;
	public Sprite[] ship9_bullShieldWave_sprites;

	public Sprite[] ship10_bullMain1_sprites;
	public Sprite[] ship10_bullMain2_sprites;
	public Sprite[] ship10_bullSub1_sprites;
	public Sprite[] ship10_bullSub2_sprites;

	[ContextMenu("Copy From Config")]
	public void CopyFromConfig()
	{
		if (config != null)
		{
			ship1_bull_sprites = config.ship1_bull_sprites;

			ship2_bull_sprites = config.ship2_bull_sprites;

			ship3_bull_sprites = config.ship3_bull_sprites;

			ship4_bullMain_sprites = config.ship4_bullMain_sprites;
			ship4_bullSub_sprites = config.ship4_bullSub_sprites;

			ship5_bullSub_sprites = config.ship5_bullSub_sprites;

			ship6_bullMain_sprites = config.ship6_bullMain_sprites;
			ship6_bullSub_sprites = config.ship6_bullSub_sprites;

			ship7_bullMain_sprites = config.ship7_bullMain_sprites;

			ship8_bullMain_sprites = config.ship8_bullMain_sprites;
			ship8_bullSub_sprites = config.ship8_bullSub_sprites;

			ship9_bullSub_sprites = config.ship9_bullSub_sprites;
			ship9_bullHoming_sprites = config.ship9_bullHoming_sprites;
			ship9_bullShieldWave_sprites = config.ship9_bullShieldWave_sprites;

			ship10_bullMain1_sprites = config.ship10_bullMain1_sprites;
			ship10_bullMain2_sprites = config.ship10_bullMain2_sprites;
			ship10_bullSub1_sprites = config.ship10_bullSub1_sprites;
			ship10_bullSub2_sprites = config.ship10_bullSub2_sprites;

			imageBull = config.imageBull;
		}
	}

	[ContextMenu("Copy To Config")]
	public void CopyToConfig()
	{
		if (config != null)
		{
			config.ship1_bull_sprites = ship1_bull_sprites;

			config.ship2_bull_sprites = ship2_bull_sprites;

			config.ship3_bull_sprites = ship3_bull_sprites;

			config.ship4_bullMain_sprites = ship4_bullMain_sprites;
			config.ship4_bullSub_sprites = ship4_bullSub_sprites;

			config.ship5_bullSub_sprites = ship5_bullSub_sprites;

			config.ship6_bullMain_sprites = ship6_bullMain_sprites;
			config.ship6_bullSub_sprites = ship6_bullSub_sprites;

			config.ship7_bullMain_sprites = ship7_bullMain_sprites;

			config.ship8_bullMain_sprites = ship8_bullMain_sprites;
			config.ship8_bullSub_sprites = ship8_bullSub_sprites;

			config.ship9_bullSub_sprites = ship9_bullSub_sprites;
			config.ship9_bullHoming_sprites = ship9_bullHoming_sprites;
			config.ship9_bullShieldWave_sprites = ship9_bullShieldWave_sprites;

			config.ship10_bullMain1_sprites = ship10_bullMain1_sprites;
			config.ship10_bullMain2_sprites = ship10_bullMain2_sprites;
			config.ship10_bullSub1_sprites = ship10_bullSub1_sprites;
			config.ship10_bullSub2_sprites = ship10_bullSub2_sprites;

			config.imageBull = imageBull;
		}
	}

}
