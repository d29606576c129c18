/*
 * Base component with empty PlayForward and Stop hooks for subclasses to override.
 */
using UnityEngine;

public class MGTweener : MonoBehaviour 
{
	public float duration = 1;

    public virtual void PlayForward(bool reset = true)
    {

    }

    public virtual void Stop()
    {

    }
}
