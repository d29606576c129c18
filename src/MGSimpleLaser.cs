/*
 * Each frame casts a ray of up to 20 units along this object's up axis against the enemy layers.
 * If the first collider hit has an Enemy, that enemy takes damage scaled by the frame time and the
 * line ends at the hit point. Otherwise the line, and the impact marker when present, run to full
 * length.
 */
using UnityEngine;

public class MGSimpleLaser : MonoBehaviour
{
	public float powerBonusMult;
	public float dps = 1f;

	public LayerMask enemyLayer;
	public LineRenderer line;
	public Transform impact;

	Vector3[] positions = new Vector3[2];

	RaycastHit2D hit;

	const float MAX_LENGTH = 20;

	bool targetFound;

	void Awake()
	{
		if (line == null)
		{
			line = GetComponent<LineRenderer>();
		}
		if (impact == null)
		{
			impact = transform.Find("Impact");
		}
	}

	void OnEnable()
	{
		CastRay();
	}

	void Update()
	{
		CastRay();
	}

	public void CastRay()
	{
		positions[0] = line.transform.position;

		targetFound = false;

		// The ray starts at this transform, but the line starts at the line's transform; by
		// default they are the same object.
		hit = Physics2D.Raycast(transform.position, transform.up, MAX_LENGTH, enemyLayer);
		if (hit.collider != null)
		{
			Enemy e = hit.collider.gameObject.GetComponent<Enemy>();
			if (e != null)
			{
				positions[1] = hit.point;
				targetFound = true;

				// Per second this is dps plus powerBonusMult per bullet level; dps 1, mult 0.5,
				// level 4 gives 3, about 0.05 in a 60 fps frame.
				e.TakeDamageByLazer((dps + powerBonusMult * PlayerController.Instance.levelBull) * Time.deltaTime, 0f);
			}
		}

		// A collider without an Enemy also ends up here, so the beam draws straight through it.
		if (!targetFound)
		{
			positions[1] = line.transform.position + line.transform.up * MAX_LENGTH;
		}

		line.SetPositions(positions);
		if (impact != null)
		{
			impact.position = positions[1];
		}
	}
}
