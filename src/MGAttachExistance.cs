/*
 * Mirrors this object's lifecycle onto a target: enabling activates it, disabling deactivates it
 * if active, and destroying destroys it, each switchable by its flag.
 */
using UnityEngine;

public class MGAttachExistance : MonoBehaviour {
	public GameObject target;
	public bool enable = true;
	public bool disable = true;
	public bool destroy = true;
	
	void OnEnable() {
		if(enable)
			if(target != null)
				target.SetActive(true);
	}
	
	void OnDisable() {
		if(disable && target != null)
			if(target.activeSelf)
				target.SetActive(false);
	}

	void OnDestroy() {
		if(destroy && target != null)
			Destroy(target);
	}

}
