/*
 * Counts a TextMesh percentage down from 100% to 0% over timeShield seconds. It restarts each time
 * the object is enabled and stops at 0%.
 */
using UnityEngine;

public class DownTimeShield : MonoBehaviour {
    public float timeShield;
    float sec;
    bool counting;
    public TextMesh mesh;
    void OnEnable()
    {
        mesh.text = "100%";
        sec = 0;
        counting = true;
    }
    void Update()
    {
        if(counting)
        {
            sec += Time.deltaTime;
            // The int cast truncates: with timeShield 5 and sec 2.97, the value 40.6 shows as 40%.
            mesh.text = ((int)(100 - (sec / timeShield * 100))) + "%";
            if(sec >= timeShield)
            {
                sec = 0;
                mesh.text = "0%";
                counting = false;
            }
        }
    }
}
