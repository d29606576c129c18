/*
 * Debug hotkeys are read once per frame and checked in the order pause, slow motion, bomb,
 * self-hit, so only the first matching key pressed in a frame acts. The bomb damages every Enemy
 * and Stone found in the scene, either with a flat 999999 or, when bombTo1HP is set, an amount
 * meant to leave one point.
 */
using UnityEngine;

public class MGDebugHotkeyLite : MonoBehaviour
{
    public KeyCode pauseKey = KeyCode.F1;
    public KeyCode slowMotionKey = KeyCode.F2;
    public KeyCode suicideKey = KeyCode.F3;
    public KeyCode dropBombKey = KeyCode.F4;
    public bool bombTo1HP = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(pauseKey))
        {
            SetPause();
        }
        else if (Input.GetKeyDown(slowMotionKey))
        {
            // Toggles between 1 and 0.05, so any scale below 1 set elsewhere is reset to 1 rather
            // than slowed further.
            if (Time.timeScale < 1)
                Time.timeScale = 1;
            else
                Time.timeScale = 0.05f;
        }
        else if (Input.GetKeyDown(dropBombKey))
        {
            DropBomb();
        }
        else if (Input.GetKeyDown(suicideKey))
        {
            Suicide();
        }
    }

    public void SetPause()
    {
        Debug.Break();
    }
    public void DropBomb()
    {
        if (GameManager.state != GameManager.State.Playing) return;
        Debug.Log("Bomb");
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_BOMB);
        Enemy[] enemies = FindObjectsOfType<Enemy>();
        Stone[] stones = FindObjectsOfType<Stone>();
        foreach (Enemy e in enemies)
        {
            Bomb(e, bombTo1HP);
        }
        // With bombTo1HP the damage is hp minus 1 floored, so hp 7.5 gives 6.
        foreach (Stone s in stones)
            s.TakeDame(bombTo1HP ? Mathf.FloorToInt(s.hp - 1) : 999999);
    }

    public static void Bomb(Enemy e, bool bombTo1HP)
    {
        if (!e.boss)
            e.TakeDame(bombTo1HP ? Mathf.FloorToInt(e.health - 1) : 999999);
        else
        {
            // A boss with an MGBaseModule is routed to its controller's phase kill; if that module
            // exists but no MGBossController_OLD does, the boss takes no damage.
            if(e.GetComponent<MGBaseModule>() != null)
            {
                MGBossController_OLD bossController = e.GetComponent<MGBossController_OLD>();
                if (bossController != null)
                {
                    bossController.KillCurrentPhase(bombTo1HP);
                }
            }
            else
                e.TakeDame(bombTo1HP ? Mathf.FloorToInt(e.health - 1) : 999999);
        }
    }

    public void Suicide()
    {
        // An enemy bullet put on the ship: it hits as any enemy bullet does.
        PoolUtils.Spawn("EBull", Player.Instance.transform.position, Quaternion.identity);
    }
}
