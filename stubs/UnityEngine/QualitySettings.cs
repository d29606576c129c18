// Stand-in for UnityEngine's QualitySettings (Unity does not run here): keeps the values set.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
