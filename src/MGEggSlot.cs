/*
 * Keeps one egg in a slot. Enabling or launching schedules a reload after loadTime, which spawns a
 * random prefab, parents it to the slot and lists the slot as available in its group. Launching
 * drops the egg and unlists the slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MGEggSlot : MonoBehaviour {
    public Transform[] eggPrefabs;
    public float loadTime = 0.5f;

    public MGEgg loadedEgg;
    public MGEggSlotGroup group;

    public void Load(){
        // Only an empty slot schedules a reload.
        if (loadedEgg != null)
            return;

        StartCoroutine( DelayLoad() );
    }

    IEnumerator DelayLoad(){
        yield return new WaitForSeconds(loadTime);
        loadedEgg = PoolUtils.Spawn( eggPrefabs.GetRandomELement(), transform.position, transform.rotation )
            .GetComponent<MGEgg>();
        loadedEgg.transform.SetParent( transform );
        loadedEgg.gameObject.SetActive(true);

        if (group != null){
            group.availSlots.Add(this);
        }
    }

    public void Launch(){
        loadedEgg.transform.parent = null;
        loadedEgg.Drop();
        loadedEgg = null;

        if ( group != null )
            group.availSlots.Remove(this);

        Load();
    }

    void OnEnable(){
        Load();
    }
}
