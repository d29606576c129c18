/*
 * Restarts the named state from time zero on every animator in the group.
 */
using UnityEngine;

public class MGSimpleAnimGroup : MonoBehaviour
{
	public Animator[] anims;

	public void Play(string clipName)
	{
		foreach (Animator anim in anims)
		{
			anim.Play(clipName, -1, 0);
		}
	}
}
