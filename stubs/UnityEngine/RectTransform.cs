// Stand-in for UnityEngine's RectTransform (Unity does not run here): a Transform with anchors, pivot and size for UI; no layout is computed beyond what these values imply.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_sizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return m_anchorMin; }
            set { m_anchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_anchorMax; }
            set { m_anchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return m_pivot; }
            set { m_pivot = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_sizeDelta; }
            set { m_sizeDelta = value; }
        }

        /// <summary>
        /// Here anchoredPosition is simply the x and y of localPosition. In Unity it is measured
        /// from the anchor reference point in the parent's rect, so the two differ whenever the
        /// anchors do not sit on the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot); }
            set
            {
                Vector2 change = value - offsetMin;
                m_sizeDelta -= change;
                anchoredPosition += Vector2.Scale(change, Vector2.one - m_pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot); }
            set
            {
                Vector2 change = value - offsetMax;
                m_sizeDelta += change;
                anchoredPosition += Vector2.Scale(change, m_pivot);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = m_sizeDelta;
                RectTransform p = parent as RectTransform;
                if (p != null)
                {
                    Vector2 parentSize = p.rect.size;
                    size += Vector2.Scale(m_anchorMax - m_anchorMin, parentSize);
                }
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(RectTransform.Axis axis, float size)
        {
            Vector2 s = m_sizeDelta;
            RectTransform p = parent as RectTransform;
            Vector2 parentSize = p != null ? p.rect.size : Vector2.zero;
            int i = (int)axis;
            s[i] = size - (m_anchorMax[i] - m_anchorMin[i]) * parentSize[i];
            m_sizeDelta = s;
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }
    }
}
