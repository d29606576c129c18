/*
 * Enemy that stores phase and skill settings; ChangePhase only sets currentPhase.
 */
using UnityEngine;

public class MGEnemyController : Enemy {
	[Header("ENEMY CONTROLLER")]
	public int[] phases;
	public int currentPhase;
	public int[] skills;	// all skills
	public int currentSkill;

	public void ChangePhase(int phase){
		currentPhase = phase;
	}
}
