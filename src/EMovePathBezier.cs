/*
 * Calls StartRun at Start, directly when delayStart is 0 or after delayStart seconds. Invoke finds
 * StartRun by its name string, so renaming the method breaks the delayed path.
 */
using UnityEngine;

public class EMovePathBezier : MonoBehaviour {
    public string pathName;
    public float speed;
    public float delayStart;
	// Use this for initialization
	void Start () {
        if(delayStart == 0)
        {
            StartRun();
        }
        else
            Invoke("StartRun", delayStart);
	}

    void StartRun()
    {
    }
}
