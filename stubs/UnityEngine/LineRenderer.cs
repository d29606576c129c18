// Stand-in for UnityEngine's LineRenderer (Unity does not run here): keeps the points, widths and colors; nothing is drawn.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        public float startWidth = 1f;
        public float endWidth = 1f;
        public float widthMultiplier = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool useWorldSpace = true;

        Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

        public override Bounds bounds
        {
            get
            {
                if (m_Positions.Length == 0)
                {
                    return base.bounds;
                }
                // The box here covers only the points themselves, with no room for the line's
                // width, while Unity's LineRenderer bounds also take in the width of the line.
                Bounds b = new Bounds(Point(0), Vector3.zero);
                for (int i = 1; i < m_Positions.Length; i++)
                {
                    b.Encapsulate(Point(i));
                }
                return b;
            }
        }

        Vector3 Point(int i)
        {
            return useWorldSpace ? m_Positions[i] : transform.TransformPoint(m_Positions[i]);
        }

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(m_Positions, positions, n);
            return n;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }
    }
}
