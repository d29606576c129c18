/*
 * Moves the shot-set manager to toPhase when OnDie finds every listed module at 0 hp or below; an
 * empty list counts as all dead.
 */
using UnityEngine;

public class MGBossShotSet_DieNextPhase : MonoBehaviour
{
    public MGBossShotSetManager manager;
    public int toPhase = 1;
    public MGBaseModule[] modules;

    public void OnDie()
    {
        bool allDead = true;
        foreach (var module in modules)
        {
            if (module.hp > 0)
            {
                allDead = false;
                break;
            }
        }

        if (allDead)
        {
            manager.SetPhase(toPhase);
        }
    }
}
