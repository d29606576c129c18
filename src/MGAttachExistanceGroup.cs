/*
 * Deactivates or destroys a shared target only once no other group member keeps it alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGAttachExistanceGroup : MonoBehaviour {
	public GameObject target;
	public List<GameObject> group = new List<GameObject>();
	public bool disable = true;
	public bool destroy = true;

	void OnDisable() {
		if(disable && target != null)
			if(target.activeSelf) {
				// Any active group member keeps the target active.
				foreach(GameObject go in group) {
					if(go != null) {
						if(go.activeSelf) {
							return;
						}
					}
				}
				target.SetActive(false);
			}
	}

	void OnDestroy() {
		if(destroy && target != null) {
			foreach(GameObject go in group) {
				// Any remaining member other than this object blocks destruction; destroyed
				// entries compare equal to null and don't count.
				if(go != gameObject && go != null) {
					return;
				}
			}
			
			Destroy(target);
		}
	}
}
