// Stand-in for UnityEngine's SendMessageOptions (Unity does not run here).
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
