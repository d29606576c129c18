// Stand-in for UnityEngine's UIVertex (Unity does not run here): one vertex of a UI mesh.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
