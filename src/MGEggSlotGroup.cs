/*
 * Launches the egg of one randomly picked slot among those registered as loaded, and does nothing
 * when none are.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MGEggSlotGroup : MonoBehaviour {
    public List<MGEggSlot> availSlots = new List<MGEggSlot>();

    public void Launch(){
        if (availSlots == null || availSlots.Count == 0)
            return;

        MGEggSlot egg = availSlots.GetRandomElement();

        egg.Launch();
    }
}
