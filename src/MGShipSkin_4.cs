/*
 * Publishes the most recently enabled instance through a static field, set before the base
 * OnEnable runs.
 */
using UnityEngine;

public class MGShipSkin_4 : MGShipSkin
{
	[Tooltip("0 = left; 1 = right")]
	public SpriteRenderer[] missileRenderers;

	public static MGShipSkin_4 ship4Instance;

	protected override void OnEnable()
	{
		ship4Instance = this;
		base.OnEnable();
	}
}
