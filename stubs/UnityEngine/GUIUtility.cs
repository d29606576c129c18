// Stand-in for UnityEngine's GUIUtility (Unity does not run here): the clipboard is a string kept in memory.
namespace UnityEngine
{
    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
