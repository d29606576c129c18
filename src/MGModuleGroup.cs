/*
 * Switches the hit boxes of every module in the modules array on or off together, with one
 * ShowHitBox call per module.
 */
using UnityEngine;

public class MGModuleGroup : MonoBehaviour
{
    public MGBaseModule[] modules;

    public void HideAllHitBoxes()
    {
        foreach (var module in modules)
        {
            module.ShowHitBox(false);
        }
    }

    public void ShowAllHitBoxes()
    {
        foreach (var module in modules)
        {
            module.ShowHitBox(true);
        }
    }
}
