// Stand-in for MoreMountains.Tools' [ReadOnly] inspector attribute (the package is not here; there is no inspector).
using UnityEngine;

namespace MoreMountains.Tools
{
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
