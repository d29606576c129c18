/*
 * Holds boss shot settings. ApplyShotSetting applies the one at index, passing null, and the Set
 * Defaults context menu resets them all.
 */
using UnityEngine;

public class MGShotConfigurator : MonoBehaviour
{
    public MGBossVariant_ShotSetting[] settings;

    /// <summary>
    /// An index outside the array throws IndexOutOfRangeException.
    /// </summary>
    public void ApplyShotSetting(int index)
    {
        settings[index].ApplySettings(null);
    }

    [ContextMenu("Set Defaults")]
    public void SetDefaults()
    {
        foreach(MGBossVariant_ShotSetting set in settings) {
            set.SetDefaults();
        }
    }
}
