// Stand-in for UnityEngine's Collision2D and ContactPoint2D (Unity does not run here): what OnCollisionEnter2D/Stay2D/Exit2D receive.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        internal Vector2 m_Point;
        internal Vector2 m_Normal;
        internal Collider2D m_Collider;
        internal Collider2D m_OtherCollider;

        public Vector2 point { get { return m_Point; } }
        public Vector2 normal { get { return m_Normal; } }
        public Collider2D collider { get { return m_Collider; } }
        public Collider2D otherCollider { get { return m_OtherCollider; } }
    }

    public class Collision2D
    {
        Collider2D m_Collider;
        Collider2D m_OtherCollider;
        Rigidbody2D m_Rigidbody;
        ContactPoint2D[] m_Contacts;

        // self receives the message, other is what it touched.
        internal Collision2D(Collider2D self, Collider2D other)
        {
            m_Collider = other;
            m_OtherCollider = self;
            m_Rigidbody = other != null ? other.attachedRigidbody : null;
            m_Contacts = new ContactPoint2D[0];
            // Unity reports the contact points found by its physics solver. This stub makes at
            // most one point, halfway between each shape's closest point to the other's center,
            // with its normal along the line of centers, or up when the centers coincide.
            if (self != null && other != null)
            {
                Shape2D a = self.GetShape(), b = other.GetShape();
                Vector2 pa = a.ClosestPoint(b.center), pb = b.ClosestPoint(a.center);
                Vector2 n = a.center - b.center;
                ContactPoint2D cp = new ContactPoint2D();
                cp.m_Point = (pa + pb) * 0.5f;
                cp.m_Normal = n.sqrMagnitude > 0f ? n.normalized : Vector2.up;
                cp.m_Collider = other;
                cp.m_OtherCollider = self;
                m_Contacts = new[] { cp };
            }
        }

        public Collider2D collider { get { return m_Collider; } }
        public Collider2D otherCollider { get { return m_OtherCollider; } }
        public Rigidbody2D rigidbody { get { return m_Rigidbody; } }

        public Transform transform
        {
            get { return m_Rigidbody != null ? m_Rigidbody.transform : (m_Collider != null ? m_Collider.transform : null); }
        }

        public GameObject gameObject
        {
            get { return m_Rigidbody != null ? m_Rigidbody.gameObject : (m_Collider != null ? m_Collider.gameObject : null); }
        }

        public ContactPoint2D[] contacts { get { return m_Contacts; } }
    }
}
