/*
 * Holds the transform that the worm rescales as its heal charge grows.
 */
using UnityEngine;

public class MGWormNode : MonoBehaviour {
	public Transform container;
}
