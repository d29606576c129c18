/*
 * Plays a random state name from the chosen list, starting from the beginning of that state.
 */
using UnityEngine;

public class MGPlayRandomAnim : MonoBehaviour
{
    public Animator anim;
    public MGArrayString[] ids;

	public void PlayRnd(int index)
	{
		anim.Play(ids[index].array.GetRandomELement(),-1,0);
	}
}
