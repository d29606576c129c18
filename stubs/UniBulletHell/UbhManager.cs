// Replacement of UniBulletHell's scene manager component: holds the scale-to-fit setting the background reads.
using UnityEngine;

public class UbhManager : MonoBehaviour
{
    public bool _ScaleToFit = false;
}
