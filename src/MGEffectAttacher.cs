/*
 * Makes an effect follow a target's position, and its rotation when copyRot is set, every frame.
 * It despawns itself when the target is null or inactive, or when a positive detachDelay counts
 * down to zero; -1 means no timed detach.
 */
using UnityEngine;

public class MGEffectAttacher : MonoBehaviour {

	private ParticleSystem.MainModule[] psMains;

	public Transform target;
	public bool copyRot;
	public ParticleSystem[] pss;
	public SpriteRenderer sr;
	public float detachDelay = -1;
	
	void Awake() {
		if (pss.Length > 0) {
			// The main modules are cached once so SetFxColor can set start colours without
			// fetching them again.
			psMains = new ParticleSystem.MainModule[pss.Length];
			for (int i = 0; i < pss.Length; i++) {
				psMains[i] = pss[i].main;
			}
		}
	}
	protected virtual void Update() {
		if (target != null) {
			if (target.gameObject.activeInHierarchy) {
				transform.position = target.position;
				if (copyRot) {
					transform.rotation = target.rotation;
				}
			} else {
				Detach();
			}
			if (detachDelay > 0) {
				detachDelay -= Time.deltaTime;
			} else {
				// A countdown that ends, e.g. 0.5 dropping to -0.01, falls in (-1, 0] and
				// detaches.
				if (detachDelay > -1) {
					Detach();
				} 
			}
		} else {
			Detach();
		}
	}

	public virtual void Detach() {
		// Reset so a pooled instance that is reused doesn't time out unless a delay is set again.
		detachDelay = -1;
		target = null;
		PoolUtils.Despawn(transform);
	}

	public void SetFxColor(Color color, bool play = false) {
		if (psMains != null) {
			for (int i = 0; i < psMains.Length; i++) {
				psMains[i].startColor = color;
				if (play) {
					pss[i].Clear();
					pss[i].Play();
				}
			}
		}
		if (sr != null) {
			sr.color = color;
		}
	}
}
