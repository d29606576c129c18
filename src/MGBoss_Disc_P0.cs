/*
 * Once pairedSet has no live entry left, discSkip is cleared on every set in skips.
 */
using UnityEngine;

public class MGBoss_Disc_P0 : MonoBehaviour
{
	public MGBossShotSet pairedSet;
	public MGBossShotSet[] skips;
  
	public void OnSetDie()
	{
		if(pairedSet.GetFirstAlive() < 0)
		{
			foreach(MGBossShotSet s in skips)
			{
				s.discSkip = false;
			}
		}
	}

}
