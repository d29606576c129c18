/*
 * Measures each ship against a boss in turn, recording how long it took and the average DPS.
 * StartTest clears results, turns off player collision through the debug hotkey toggle and applies
 * the HP multiplier. TestAt then switches the ship, refills the boss and restarts the DPS clock.
 * Update recomputes DPS every frame, and OnFinishTest records the current ship and moves on until
 * index 9, after which finishedAll ignores further finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MGDummyTest : MonoBehaviour {
    public Text txtResults;
    public Text txtDps;
    public MGBossController_OLD mgBoss;

    /// <summary>
    /// Ten slots indexed by curShip, so ship indices must stay within 0 to 9 or Record throws.
    /// </summary>
    private float[] results = new float[10];
    private float[] resultsDps = new float[10];
    private float startTime;

    public int curShip;
    
    private bool inited;
    private bool finishedAll;

    private float dps;
    private float dpsStartTime;
    private float dpsDur;

    public void TestNext() {
        curShip++;
        TestAt(curShip);
    }

    public void StartTest(int index) {
        if (!inited) {
            inited = true;
            if (mgBoss == null) {
                mgBoss = FindObjectOfType<MGBossController_OLD>();
            }
        }
        MGDebugHotkey.instance.toggleEnablePlayerCol.isOn = false;
        finishedAll = false;
        results = new float[10];
        resultsDps = new float[10];
        mgBoss.SetHPMult(MGDebugHotkey.instance.hpMult);
        TestAt(index);
    }

    public void TestAt(int index) {
        curShip = index;
        Player.Instance.ChangePlayer(index);
        startTime = Time.time;
        mgBoss.health = mgBoss.maxHp;
        StartDps();
    }

    public void OnFinishTest() {
        if (finishedAll) {
            return;
        }
        Record();
        // A run begun at index 4 tests ships 4 to 9 only, leaving earlier slots at zero.
        if (curShip < 9) {
            TestNext();
        } else {
            OnFinishAllTests();
        }
    }

    void OnFinishAllTests() {
        if (finishedAll) {
            return;
        }
        finishedAll = true;
    }
    
    public void ShowResult() {
        string s = "";
        for (int i = 0; i < results.Length; i++) {
            // Ship numbers are shown 1-based, and the time is rounded to whole seconds by "F0".
            s += "Ship " + (i + 1) + ": Time " + (results[i].ToString("F0")) + ", DPS: " + resultsDps[i].ToString("F1") + "\n";
        }
        txtResults.text = s;
    }
    
    public void Record() {
        results[curShip] = Time.time - startTime;
        resultsDps[curShip] = dps;
        ShowResult();
    }
    
    public void ShowDps() {
        txtDps.text = "DPS: " + dps.ToString("F1");
    }
    
    public void StartDps() {
        dps = 0;
        dpsStartTime = Time.time;
    }
    

    void Update() {
        if (mgBoss != null) {
            dpsDur = Time.time - dpsStartTime;
            if (dpsDur != 0) {
                // TestAt refills the boss just before StartDps, so what it lost since is the damage.
                dps = (mgBoss.maxHp - mgBoss.health) / dpsDur;
                ShowDps();
            }
        }
    }
}
