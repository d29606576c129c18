// Stand-in for UnityEngine's Renderer and MeshRenderer (Unity does not run here): rendering state only (enabled, materials, sorting); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;

        Material m_SharedMaterial;
        int m_SortingLayerID;

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; }
        }

        // As in Unity, reading material gives this renderer its own copy of the shared material the first time.
        public Material material
        {
            get
            {
                if (m_SharedMaterial != null && !ReferenceEquals(m_SharedMaterial.owner, this))
                {
                    m_SharedMaterial = new Material(m_SharedMaterial);
                    m_SharedMaterial.name += " (Instance)";
                    m_SharedMaterial.owner = this;
                }
                return m_SharedMaterial;
            }
            set
            {
                m_SharedMaterial = value;
                if (value != null)
                {
                    value.owner = this;
                }
            }
        }

        // World-space box around what would be drawn.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        // The world-space box around a local box of this object.
        internal Bounds WorldBounds(Bounds local)
        {
            Vector3 min = local.min, max = local.max;
            Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
            world.Encapsulate(transform.TransformPoint(new Vector3(min.x, max.y, min.z)));
            world.Encapsulate(transform.TransformPoint(new Vector3(max.x, min.y, min.z)));
            world.Encapsulate(transform.TransformPoint(max));
            return world;
        }

        public int sortingLayerID
        {
            get { return m_SortingLayerID; }
            set { m_SortingLayerID = value; }
        }

        public string sortingLayerName
        {
            get { return SortingLayers.Name(m_SortingLayerID); }
            set { m_SortingLayerID = SortingLayers.Id(value); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    // Sorting layer names and ids; a name gets an id the first time it is used ("Default" is 0).
    internal static class SortingLayers
    {
        static readonly List<string> names = new List<string> { "Default" };

        internal static int Id(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }
            int i = names.IndexOf(name);
            if (i < 0)
            {
                names.Add(name);
                i = names.Count - 1;
            }
            return i;
        }

        internal static string Name(int id)
        {
            return id >= 0 && id < names.Count ? names[id] : "";
        }
    }
}
