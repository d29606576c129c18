/*
 * Drops one skill from the boss's filtered phase shots while the boss is in the given phase and
 * the eggs spawned under spawnId number maxUnits or more.
 */
using System.Linq;

using UnityEngine;

public class MGBossSkillFilter_Egg : MonoBehaviour
{
    [Header("Filter if number of eggs exceed maximum allowed.")]
    public int phase;
    public int skill;
    public int maxUnits;
    public string spawnId;
    public MGBossController_OLD boss;
    
    public void FilterPhaseShots()
    {
        if (boss.currentPhase == phase
            && boss.extFilteredPhaseShots.Contains(skill)
            && MGEggSpawnManager.spawned.ContainsKey(spawnId)
            && MGEggSpawnManager.spawned[spawnId].Count >= maxUnits)
        {
            boss.extFilteredPhaseShots.Remove(skill);
        }
    }
}
