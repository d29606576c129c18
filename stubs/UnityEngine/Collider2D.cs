// Stand-in for UnityEngine's 2D colliders (Unity does not run here): circles and boxes (a rotated box keeps its rotation about z) that Physics2D tests each fixed step and in queries.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Vector2 offset;

        public PhysicsMaterial2D sharedMaterial;

        protected Collider2D()
        {
            Physics2D.Ensure();
        }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        public Bounds bounds
        {
            get
            {
                Shape2D s = GetShape();
                Vector2 h = s.AabbHalf();
                return new Bounds(new Vector3(s.center.x, s.center.y, transform.position.z), new Vector3(h.x * 2f, h.y * 2f, 0f));
            }
        }

        internal abstract Shape2D GetShape();

        // The collider's material, else its body's, as Unity falls back to the Rigidbody2D's.
        internal float Bounciness()
        {
            Rigidbody2D rb = attachedRigidbody;
            PhysicsMaterial2D m = sharedMaterial != null ? sharedMaterial : (rb != null ? rb.sharedMaterial : null);
            return m != null ? m.bounciness : 0f;
        }

        internal Vector2 WorldCenter()
        {
            return transform.TransformPoint(offset);
        }

        // Unit x axis of the object's rotation about z, in world space.
        internal Vector2 WorldAxisX()
        {
            Vector2 right = transform.right;
            return right.sqrMagnitude > 1e-8f ? right.normalized : Vector2.right;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Shape2D GetShape()
        {
            Vector3 scale = transform.lossyScale;
            return new Shape2D
            {
                center = WorldCenter(),
                axisX = WorldAxisX(),
                half = new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) * 0.5f,
                radius = 0f
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape2D GetShape()
        {
            Vector3 scale = transform.lossyScale;
            return Shape2D.Circle(WorldCenter(), radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)));
        }
    }
}
