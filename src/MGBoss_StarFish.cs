/*
 * Switches between a pong phase and normal combat. PlayPong enables the pong collider, engages the
 * shields and disables the hit boxes. StopPong reverses all three and stops the pong game.
 */
using UnityEngine;

public class MGBoss_StarFish : MonoBehaviour
{
	public Collider2D pongBox;
	public MGShield[] shields;
	public Collider2D[] hitBoxes;
	
	public void PlayPong ()
	{
		pongBox.enabled = true;

		foreach(MGShield shld in shields)
		{
			shld.Engage(true);
		}

		foreach(Collider2D box in hitBoxes)
		{
			box.enabled = false;
		}
	}

	public void StopPong ()
	{
		pongBox.enabled = false;

		foreach(MGShield shld in shields)
		{
			shld.Engage(false);
		}

		foreach(Collider2D box in hitBoxes)
		{
			box.enabled = true;
		}

		MGPongGame.instance.StopGame ();
	}

}
