/*
 * On Awake, reparents the object and sets its local position relative to the new parent.
 */
using UnityEngine;

public class MGSetParent : MonoBehaviour {

    public Transform parent;
    public Vector3 localPosition;

    void Awake ()
    {
        transform.SetParent (parent);
        transform.localPosition = localPosition;
    }
}
