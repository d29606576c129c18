// Stand-in for UnityEngine's PhysicsMaterial2D (Unity does not run here): the bounciness a collider or body brings to its collisions.
namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }
}
