using UnityEngine;

/// <summary>
/// Keeps this object on its target every frame while enabled.
/// </summary>
public class MGAttachTransform : MonoBehaviour
{
    public Transform target;
    public bool position = true;
    public bool rotation = false;

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        if (position)
        {
            transform.position = target.position;
        }
        if (rotation)
        {
            transform.rotation = target.rotation;
        }
    }
}
