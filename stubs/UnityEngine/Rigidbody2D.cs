// Stand-in for UnityEngine's Rigidbody2D and HingeJoint2D (Unity does not run here): a body that Physics2D moves each fixed step by its velocity, gravity, forces and torque; joints keep their connection and do not constrain.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public enum RigidbodyInterpolation2D
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        /// <summary>
        /// A plain field with no lower bound in this stub, so a mass of 0 makes AddForce and
        /// Integrate divide by zero; Unity keeps Rigidbody2D.mass at or above a small positive
        /// minimum.
        /// </summary>
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyInterpolation2D interpolation = RigidbodyInterpolation2D.None;
        public PhysicsMaterial2D sharedMaterial;

        Vector2 force;
        float torque;

        public Rigidbody2D()
        {
            Physics2D.Ensure();
        }

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            if (mode == ForceMode2D.Impulse)
            {
                angularVelocity += torque / Inertia() * Mathf.Rad2Deg;
            }
            else
            {
                this.torque += torque;
            }
        }

        // Rotational inertia from the first collider of the body (uniform density), as Unity derives it from the attached shapes.
        float Inertia()
        {
            Collider2D col = GetComponentInChildren<Collider2D>();
            float i = 0f;
            if (col != null)
            {
                Shape2D s = col.GetShape();
                i = s.half == Vector2.zero
                    ? mass * s.radius * s.radius * 0.5f
                    : mass * (s.half.x * s.half.x + s.half.y * s.half.y) / 3f;
            }
            return i > 1e-6f ? i : mass * 0.125f;
        }

        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Static)
            {
                return;
            }
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
                velocity *= 1f / (1f + dt * drag);
                angularVelocity += torque / Inertia() * Mathf.Rad2Deg * dt;
                angularVelocity *= 1f / (1f + dt * angularDrag);
            }
            force = Vector2.zero;
            torque = 0f;
            if (velocity != Vector2.zero)
            {
                transform.position += (Vector3)(velocity * dt);
            }
            if (angularVelocity != 0f)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, angularVelocity * dt) * transform.rotation;
            }
        }

        // Moves the body out of a contact and drops its velocity into it, or turns it back scaled by the bounciness.
        internal void PushOut(Vector2 direction, float distance, float bounce)
        {
            transform.position += (Vector3)(direction * distance);
            float into = Vector2.Dot(velocity, direction);
            if (into < 0f)
            {
                velocity -= direction * into * (1f + bounce);
            }
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }
}
