/*
 * Gives two debug hotkeys, reachable through a static instance that Awake sets, so the most
 * recently awoken copy is the one stored.
 */
using UnityEngine;

public class MGScreenshotManager : MonoBehaviour {

    public static MGScreenshotManager instance;

    void Awake() {
        instance = this;
    }

    void Update() {
        // F3 advances the boss one phase. F4 drops a bomb.
        if(Input.GetKeyDown(KeyCode.F3)) {
            ChangePhase();
        }
        if(Input.GetKeyDown(KeyCode.F4)) {
            DropBomb();
        }
    }

    public void ChangePhase() {
        // Only the first boss found is changed; with no boss in the scene nothing happens.
        MGBossController_OLD boss = FindObjectOfType<MGBossController_OLD>();
        if(boss != null) {
            boss.ChangePhase(boss.currentPhase + 1);
        }
    }

    public void DropBomb() {
        Debug.LogError("BOMB");
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_BOMB);
        // Every active Enemy in the scene is bombed, and the sound plays once for all of them.
        foreach(Enemy enemy in FindObjectsOfType<Enemy>()) {
            MGDebugHotkeyLite.Bomb(enemy, false);
        }
    }

}
