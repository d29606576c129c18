/*
 * Grows target's scale linearly from oriScale every frame and restarts at oriScale when enabled.
 * For example, a growRate of 1 doubles the size after one second.
 */
using UnityEngine;

public class MGBulletGrow : MonoBehaviour
{
	public Transform target;
	public Vector3 oriScale = Vector3.one;
	public float growRate = 1f;

	private float curGrow = 1f;
		
	private void OnEnable()
	{
		target.transform.localScale = oriScale;
		curGrow = 1f;
	}

	void Update ()
	{
		curGrow += growRate * Time.deltaTime;

		target.transform.localScale = oriScale * curGrow;
	}

}
