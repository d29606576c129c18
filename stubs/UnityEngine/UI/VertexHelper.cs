// Stand-in for UnityEngine.UI's VertexHelper (Unity does not run here): a list of UIVertex and triangle indices.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount
        {
            get { return m_Verts.Count; }
        }

        public int currentIndexCount
        {
            get { return m_Indices.Count; }
        }

        public void Clear()
        {
            m_Verts.Clear();
            m_Indices.Clear();
        }

        /// <summary>
        /// A null list throws here and in AddUIVertexTriangleStream, while Unity's VertexHelper
        /// returns without change in both.
        /// </summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int index in m_Indices)
            {
                stream.Add(m_Verts[index]);
            }
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            for (int i = 0; i + 2 < verts.Count; i += 3)
            {
                for (int j = i; j < i + 3; j++)
                {
                    m_Indices.Add(m_Verts.Count);
                    m_Verts.Add(verts[j]);
                }
            }
        }
    }
}
