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
		
		// The multipliers compound on every enable, so re-enabling this object scales spawner HP
		// and turn rates again rather than resetting them.
		spawner.maxHp *= hpMultMinion;
		spawner.snapTurnRate *= snapTurnMult;
		spawner.normalTurnRate *= normalTurnMult;

		// Eyes are refilled to full health after scaling, so any damage taken before this phase is
		// discarded.
		foreach(var mod in eyes)
		{
			mod.maxHp *= hpMultEye;
			mod.hp = mod.maxHp;
		}
	}
}
