/*
 * One trigger cell of MGPlayerAI's grid. When a collider on the owner's danger layers enters or
 * stays in it, the cell counts Enemy or Stone contacts for the heat map and has the owner disable
 * it for three times delayReactive.
 */
using UnityEngine;

public class MGPlayerAI_Sensor : MonoBehaviour
{
	public int enemyHits;
	public MGPlayerAI owner;
	public Collider2D col;

	private void OnTriggerEnter2D(Collider2D collision)
	{
		Deactivate(collision);
	}

	private void OnTriggerStay2D(Collider2D collision)
	{
		Deactivate(collision);
	}

	private void Deactivate (Collider2D collision)
	{
		// True when the collider's layer bit is already part of the owner's danger mask.
		if (owner.layerDanger.value == (owner.layerDanger.value | 1 << collision.gameObject.layer))
		{
			if (collision.gameObject.GetComponent<Enemy>() != null ||
				collision.gameObject.GetComponent<Stone>()!=null)
            {
				enemyHits+=1;
			}

			owner.StartCoroutine(owner.ReactiveSensor(col, true));
		}
	}
}
