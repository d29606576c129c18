using UnityEngine;

public class MGBossShotSet_DieNextPhase : MonoBehaviour
{
    public MGBossShotSetManager manager;
    public int toPhase = 1;
    public MGBaseModule[] modules;

    /// <summary>
    /// Switches phase only when every listed module has hp of 0 or less; call this on each module's
    /// death.
    /// </summary>
    public void OnDie()
    {
        bool blIsOkToChange = true;
        foreach (var item in modules)
        {
            if (item.hp > 0)
            {
                blIsOkToChange = false;
                break;
            }
        }

        if (blIsOkToChange)
        {
            manager.SetPhase(toPhase);
        }
    }
}
