using UnityEngine;

public class Context : MonoBehaviour {

    public static int musicSetting;
    public static int soundSetting;
     
}
