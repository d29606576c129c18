/*
 * Defines a serializable pair of win and loss counters and a component that, when enabled, starts
 * the boss body's idle motion, shows its HP bar and hides any convoy-defense minigame. It also
 * scales the minion spawner's health and turn rates and the eye modules' health.
 */
using UnityEngine;
[System.Serializable]
public class BossWinLoss
{
	public int wins;
	public int losses;
}
public class MGBossCoronaP1 : MonoBehaviour {
	public BossMinimove miniMove;
	public GameObject hpBar;
	public float hpMultEye = 0.85f;
	public float hpMultMinion = 0.9f;
	public float snapTurnMult = 2.0f;
	public float normalTurnMult = 2.0f;
	public MGJetSpawner spawner;
	public MGBaseModule[] eyes;
	void OnEnable()
	{
		miniMove.enabled = true;
		hpBar.SetActive(true);

		if(MGMinigame_ConvoyDefense.instance != null)
			MGMinigame_ConvoyDefense.instance.gameObject.SetActive(false);
		
		// Each enable multiplies these values again, so the scaling compounds. For example, two
		// enables with hpMultMinion 0.9 leave the spawner's maxHp at 81%.
		spawner.maxHp *= hpMultMinion;
		spawner.snapTurnRate *= snapTurnMult;
		spawner.normalTurnRate *= normalTurnMult;

		foreach(var mod in eyes)
		{
			mod.maxHp *= hpMultEye;
			// Each eye is refilled to its new scaled maximum.
			mod.hp = mod.maxHp;
		}
	}
}

/// <summary>
/// The boss body's small idle movement: it drifts round its rest position and sways a little,
/// unless keepStraight holds its rotation.
/// </summary>
public class BossMinimove : MonoBehaviour
{
	public float range = 0.15f;
	public float speed = 1f;
	public float swayAngle = 3f;
	public bool keepStraight = false;
	private Vector3 startPos;
	private float time;

	void Awake()
	{
		startPos = transform.localPosition;
	}

	void Update()
	{
		time += Time.deltaTime * speed;
		// X swings by range and Y at twice the rate by half range, tracing a figure eight. With
		// range 0.15 the body stays within 0.15 sideways and 0.075 vertically of startPos.
		transform.localPosition = startPos + new Vector3(Mathf.Sin(time) * range, Mathf.Sin(time * 2f) * range * 0.5f, 0);
		if (keepStraight)
		{
			transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			transform.localEulerAngles = new Vector3(0, 0, Mathf.Sin(time) * swayAngle);
		}
	}
}
