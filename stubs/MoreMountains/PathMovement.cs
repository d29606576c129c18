// Stand-in for MoreMountains.CorgiEngine's PathMovement component (the package is not here): the type only, as src just looks it up.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class PathMovement : MonoBehaviour
    {
    }
}
