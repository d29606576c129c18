/*
 * Keeps lrTo's width multiplier at lrFrom's times mult each frame; for example, 0.5 with mult 2
 * gives 1.
 */
using UnityEngine;

public class MGAttachLineWidth : MonoBehaviour {
	public LineRenderer lrFrom;
	public LineRenderer lrTo;
	public float mult = 1f;
	float width;

	void Update () {
		width = lrFrom.widthMultiplier*mult;
		if(lrTo.widthMultiplier != width)
			lrTo.widthMultiplier = width;
	}
}
