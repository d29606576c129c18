/*
 * Plays startAnim on anim showDelay seconds after each enable, first detaching container when
 * separateFromBoss is set. OnFinish then disables or destroys container.
 */
using UnityEngine;
using System.Collections;

public class MGAnimEventDialog : MonoBehaviour {
	public string startAnim = "UI_Show";
	public GameObject avatar;
	public bool separateFromBoss;
	public float showDelay;
	public Animator anim;
	public GameObject container;
	public bool disableOnly;

	public void OnFinish() {
		if (container != null) {
			if (disableOnly) {
				container.SetActive(false);
			} else {
				Destroy(container);
			}
		}
	}

	void OnEnable() {
		if (separateFromBoss && container != null) {
			// Clearing the parent keeps the container's world position and takes it out of the
			// boss hierarchy.
			container.transform.parent = null;
		}

		StartCoroutine(DelayShow());
	}

	public IEnumerator DelayShow() {
		yield return new WaitForSeconds(showDelay);
		anim.Play(startAnim);
	}

	public void ShowAvatar(bool isOn) {
		if (avatar != null) {
			avatar.SetActive(isOn);
		}
	}
}
