/*
 * Holds references to a laser's line renderer, collider and warning object; it has no behaviour of
 * its own.
 */
using UnityEngine;

public class MGBoxLaser : MonoBehaviour
{
	[Tooltip("Laser's LineRenderer.")]
	public LineRenderer line;
	[Tooltip("Laser's collider.")]
	public BoxCollider2D box;
	[Tooltip("Laser painter to warn player.")]
	public GameObject painter;

}
