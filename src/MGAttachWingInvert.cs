/*
 * Mirrors this transform onto a target across the local X axis, negating the x position, the z
 * rotation and the x scale. Refresh runs from OnValidate when MGUtils.isOnEditor is true, so
 * inspector edits update the mirrored side.
 */
using UnityEngine;

public class MGAttachWingInvert : MonoBehaviour {
	public Transform target;
	public bool activate;
	Vector3 rot;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnValidate() {
		if(MGUtils.isOnEditor) {
			Refresh();
		}
	}

	public void Refresh() {
		if(target != null) {
			// Local position (1, 2, 0) puts the target at (-1, 2, 0).
			target.localPosition = new Vector3(-transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
			rot = transform.localEulerAngles;
			target.localRotation = Quaternion.Euler(rot.x, rot.y, -rot.z);
			target.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}
	}
}
