/*
 * Exposes the player's music and sound flags as ints: 0 when the flag is set and 1 when it is
 * cleared.
 */
using UnityEngine;

public class Context : MonoBehaviour {

    public static int musicSetting { get { return Global.player.music ? 0 : 1; } }
    public static int soundSetting { get { return Global.player.sound ? 0 : 1; } }
     
}
