/*
 * Copies the target sprite's color onto this object's sprite whenever the two differ.
 */
using UnityEngine;

public class MGAttachColor : MonoBehaviour {
	public SpriteRenderer target;
	SpriteRenderer mine;
	void Awake() {
		mine = GetComponent<SpriteRenderer>();
	}

	void Update () {
		if(target.color != mine.color)
			mine.color = target.color;
	}
}
