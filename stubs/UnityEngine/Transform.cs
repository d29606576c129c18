// Stand-in for UnityEngine's Transform (Unity does not run here): the hierarchy (parent, children, sibling order, Find by path) and position/rotation/scale math in local and world space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> children = new List<Transform>();
        Vector3 m_localPosition = Vector3.zero;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        public bool hasChanged { get; set; }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent || destroyed)
            {
                return;
            }
            if (p != null && p.IsChildOf(this))
            {
                EngineHost.LogError("Cannot set the parent of " + name + " to one of its own children.");
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            GameObject go = m_gameObject;
            bool wasLive = go.IsLive;
            AttachTo(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 parentScale = p != null ? p.lossyScale : Vector3.one;
                m_localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
            hasChanged = true;
            if (p != null && go.inWorld != p.m_gameObject.inWorld)
            {
                if (p.m_gameObject.inWorld)
                {
                    go.EnterWorld(p.m_gameObject);
                }
                else
                {
                    go.LeaveWorld();
                    go.SetScene(p.m_gameObject.m_scene);
                }
                return;
            }
            if (p != null)
            {
                go.SetScene(p.m_gameObject.m_scene);
            }
            if (wasLive && !go.IsLive)
            {
                go.Sleep();
            }
            else if (!wasLive && go.IsLive)
            {
                go.Wake();
            }
        }

        internal void AttachTo(Transform p)
        {
            if (!ReferenceEquals(m_parent, null))
            {
                m_parent.children.Remove(this);
            }
            m_parent = p;
            if (p != null)
            {
                p.children.Add(this);
            }
        }

        internal void MoveTo(Transform other)
        {
            other.m_gameObject = m_gameObject;
            other.m_parent = m_parent;
            other.children = children;
            other.m_localPosition = m_localPosition;
            other.m_localRotation = m_localRotation;
            other.m_localScale = m_localScale;
            if (!ReferenceEquals(m_parent, null))
            {
                m_parent.children[m_parent.children.IndexOf(this)] = other;
            }
            foreach (Transform child in children)
            {
                child.m_parent = other;
            }
            children = new List<Transform>();
            m_parent = null;
            destroyed = true;
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!ReferenceEquals(t.m_parent, null))
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                // Unity throws a UnityException with this message, not an
                // ArgumentOutOfRangeException, so code that catches one type will not catch the
                // other.
                throw new System.ArgumentOutOfRangeException("index", "Transform child out of bounds");
            }
            return children[index];
        }

        public int GetSiblingIndex()
        {
            // A root object gives 0 here, and SetSiblingIndex ignores roots; in Unity a root's
            // index is its place among the scene's root objects and can be changed.
            return !ReferenceEquals(m_parent, null) ? m_parent.children.IndexOf(this) : 0;
        }

        public void SetSiblingIndex(int index)
        {
            if (ReferenceEquals(m_parent, null))
            {
                return;
            }
            List<Transform> list = m_parent.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
            {
                child.SetParent(null, true);
            }
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; !ReferenceEquals(t, null); t = t.m_parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.m_gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            // This iterates a copy taken at the start, so reparenting children inside a foreach
            // still visits every child present then; Unity's enumerator reads the live child list
            // by index and can skip children moved away during the loop.
            return children.ToArray().GetEnumerator();
        }

        // ---- local and world space ----

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = Quaternion.Normalize(value); hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; hasChanged = true; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(m_parent, null) ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_parent, null) ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(m_parent, null) ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_localRotation * Vector3.Scale(m_localScale, position) + m_localPosition;
            return ReferenceEquals(m_parent, null) ? p : m_parent.TransformPoint(p);
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return TransformPoint(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = ReferenceEquals(m_parent, null) ? position : m_parent.InverseTransformPoint(position);
            return DivideScale(Quaternion.Inverse(m_localRotation) * (p - m_localPosition), m_localScale);
        }

        public Vector3 InverseTransformPoint(float x, float y, float z)
        {
            return InverseTransformPoint(new Vector3(x, y, z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 TransformDirection(float x, float y, float z)
        {
            return TransformDirection(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 v = m_localRotation * Vector3.Scale(m_localScale, vector);
            return ReferenceEquals(m_parent, null) ? v : m_parent.TransformVector(v);
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            Vector3 v = ReferenceEquals(m_parent, null) ? vector : m_parent.InverseTransformVector(vector);
            return DivideScale(Quaternion.Inverse(m_localRotation) * v, m_localScale);
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        static Vector3 DivideScale(Vector3 v, Vector3 s)
        {
            return new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
        }

        // ---- movement ----

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Translate(new Vector3(x, y, z), relativeTo);
        }

        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = m_localRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(axis, angle, Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);
            }
            else
            {
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }
    }
}
