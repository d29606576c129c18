// Replacement of UniBulletHell's MonoBehaviour base: gives its subclasses the old renderer shortcut.
using UnityEngine;

public class UbhMonoBehaviour : MonoBehaviour
{
    public Renderer renderer
    {
        get { return GetComponent<Renderer>(); }
    }
}
