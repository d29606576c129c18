/*
 * Enables, disables and destroys every non-null object in targets along with this object, each
 * action guarded by its own flag.
 */
using UnityEngine;

public class MGAttachExistanceGrp : MonoBehaviour {
	public GameObject[] targets;
	public bool enable = true;
	public bool disable = true;
	public bool destroy = true;

	void OnEnable() {
		if(enable) {
			foreach(GameObject go in targets)
					if(go != null)
						go.SetActive(true);
		}
	}
	
	void OnDisable() {
		if(disable) {
			foreach(GameObject go in targets)
				if(go != null)
					go.SetActive(false);
		}
	}

	void OnDestroy() {
		if(destroy) {
			foreach(GameObject go in targets)
				if(go != null)
					Destroy(go);
		}
	}

}
