/*
 * Forwards one phase change to every listed shot set.
 */
using UnityEngine;

public class MGBossShotSetManager : MonoBehaviour
{
    public MGBossShotSet[] shotSets;

    public void SetPhase(int index)
    {
        foreach(var set in shotSets)
        {
            set.SetPhase(index);
        }
    }
}
