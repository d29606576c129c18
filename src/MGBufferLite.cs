/*
 * Sets a static flag, so a call on any instance changes it for all instances.
 */
using UnityEngine;

public class MGBufferLite : MonoBehaviour
{
	public static bool canDie = true;

	public void Set_CanDie(bool val)
	{
		canDie = val;
	}
}
