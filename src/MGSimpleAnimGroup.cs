using UnityEngine;

public class MGSimpleAnimGroup : MonoBehaviour
{
	public Animator[] anims;

	public void Play(string clipName)
	{
		foreach (Animator a in anims)
		{
			// Layer -1 lets the animator find the state by name. Time 0 restarts the clip from the
			// beginning.
			a.Play(clipName, -1, 0);
		}
	}
}
