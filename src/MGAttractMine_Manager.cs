/*
 * Coordinates all registered mines each frame. It first copies each mine's position into newPos,
 * then lets every live mine pull other live mines toward itself and absorb those in contact, and
 * finally writes newPos back to the live mines. Pulls from several mines add up within one frame
 * because they all move the same newPos. Ranges and distances are compared squared, which avoids
 * square roots.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGAttractMine_Manager : MonoBehaviour {
	public List<MGAttractMine> aliveAtoms = new List<MGAttractMine>();
	public Transform target;
	static MGAttractMine_Manager _instance;
	public static MGAttractMine_Manager instance {
		get {
			// The instance is created on first access as a new GameObject, so mines always have
			// one to register with.
			if(_instance == null) {
				_instance = new GameObject().AddComponent<MGAttractMine_Manager>();
				_instance.gameObject.name = "MGAttractMine_Manager";
			}
			return _instance;
		}
		
	}
	
	void Update() {
		CalculateAttraction();
	}

	public void CalculateAttraction() {
		foreach(MGAttractMine ma in aliveAtoms) {
			ma.newPos = ma.transform.position;
		}

		float attractRange;
		float tetherRange;
		float contactRange;
		float dist;
		foreach(MGAttractMine main in aliveAtoms) {
			if(main.gameObject.activeSelf && !main.triggered && !main.exploded && !main.expired) {
				// attractRange 4 is compared as 16 against the squared distance below.
				attractRange = main.attractRange*main.attractRange;
				tetherRange = main.tetherRange*main.tetherRange;
				contactRange = main.contactRange*main.contactRange*2f; //double its contact range to allow lowest levelled mines to merge towards higher leveled mines

				foreach(MGAttractMine other in aliveAtoms) {
					if(other.gameObject.activeSelf && !other.triggered && !other.exploded && !other.expired && other != main) {
						// Inside the doubled contact distance the mines may merge; otherwise,
						// within attractRange, other is pulled at a quarter of main's attract or
						// tether speed, chosen by tetherRange.
						dist = (main.transform.position - other.transform.position).sqrMagnitude;
						if(dist <= contactRange) {
							// The older mine, or the higher-level one, absorbs the other, and the
							// absorbed mine expires and drops out of later checks.
							if(main.born < other.born || main.level > other.level) main.Merge(other);
						}
						else if(dist <= attractRange)
							other.newPos = Vector3.MoveTowards(other.newPos, main.transform.position, Time.deltaTime*(dist > tetherRange ? main.attractSpeed : main.tetherSpeed)*0.25f);
					}
				}
			}
		}

		// Only live mines take their new position, so triggered, exploded or expired mines stay
		// where they are.
		foreach(MGAttractMine ma in aliveAtoms) {
			if(ma.gameObject.activeSelf && !ma.triggered && !ma.exploded && !ma.expired)
				ma.transform.position = ma.newPos;
		}
	}
}
