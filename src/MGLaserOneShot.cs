using UnityEngine;

/// <summary>
/// No behaviour; it only marks an object.
/// </summary>
public class MGLaserOneShot : MonoBehaviour {

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
