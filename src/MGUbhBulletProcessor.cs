/*
 * Asset base class whose Process hook does nothing until a subclass overrides it.
 */
using UnityEngine;

public abstract class MGUbhBulletProcessor : ScriptableObject
{
	public virtual void Process(GameObject bulletObj, UbhBaseShot_OLD shot)
    {

    }
}
