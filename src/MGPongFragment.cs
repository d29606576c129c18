/*
 * Adds itself to the pong ball's fragment list while enabled and removes itself when disabled, so
 * MGPongBall.instance must be set first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGPongFragment : MonoBehaviour
{
	private void OnEnable()
	{
		MGPongBall.instance.fragments.Add(this);
	}

	private void OnDisable()
	{
		MGPongBall.instance.fragments.Remove(this);
	}
}
