// Stand-in for UnityEngine's RaycastHit2D (Unity does not run here): what a Physics2D cast hit; a miss has no collider and converts to false.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal Collider2D m_Collider;
        internal Vector2 m_Point;
        internal Vector2 m_Centroid;
        internal Vector2 m_Normal;
        internal float m_Distance;
        internal float m_Fraction;

        public Collider2D collider { get { return m_Collider; } }
        public Rigidbody2D rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }

        public Transform transform
        {
            get
            {
                Rigidbody2D rb = rigidbody;
                if (rb != null)
                {
                    return rb.transform;
                }
                return m_Collider != null ? m_Collider.transform : null;
            }
        }

        public Vector2 point { get { return m_Point; } set { m_Point = value; } }
        public Vector2 centroid { get { return m_Centroid; } set { m_Centroid = value; } }
        public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public float fraction { get { return m_Fraction; } set { m_Fraction = value; } }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }
}
