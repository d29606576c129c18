/*
 * Clears the trail each time the object is enabled, so old trail points do not show.
 */
using UnityEngine;

public class MGAutoClearTrail : MonoBehaviour
{
	public TrailRenderer tr;

	void OnEnable()
	{
		if(tr != null)
		{
			tr.Clear();
		}
	}
}
