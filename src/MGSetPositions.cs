/*
 * Each time the object is enabled, moves every listed transform to its paired local position.
 */
using UnityEngine;

[System.Serializable]
public class MGPair_Transform_Position {
    public Transform t;
    public Vector3 p;
}

public class MGSetPositions : MonoBehaviour {

    public MGPair_Transform_Position[] transPos;

    void OnEnable ()
    {
        foreach (MGPair_Transform_Position pair in transPos) {
            pair.t.localPosition = pair.p;
        }
    }
}
