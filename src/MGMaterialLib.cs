/*
 * Holds the material matSpriteAdd and exposes this component through a static instance set in
 * Awake.
 */
using UnityEngine;

public class MGMaterialLib : MonoBehaviour
{
	public Material matSpriteAdd;

	public static MGMaterialLib instance;

	void Awake ()
	{
		instance = this;
	}
}
