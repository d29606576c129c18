/*
 * An egg that falls after Drop and then hatches. After a random time from spawnTime, it spawns a
 * random number of units from spawnCount, hides its visuals, plays a burst and despawns two
 * seconds later. Spawned units get an MGEggSpawn tagged with spawnId and registered with
 * MGEggSpawnManager, and units containing a boss start as larvae. OnEnable resets the falling flag
 * and visuals for pooled reuse.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = System.Random;

public class MGEgg : MonoBehaviour {
	public string spawnId;
	public Animator anim;
	public Transform unitPrefab;
	public GameObject visualContainer;
	public ParticleSystem psSpawn;
	[Tooltip("Range for number of units to be spawned.")]
	public int[] spawnCount = new int[] { 1, 1 };
	[Tooltip("Duration from drop to spawn.")]
	public float[] spawnTime = new float[] { 3, 4 };
	public float speed = 2;
	private bool isDropping;
	
	public void Drop() {
		isDropping = true;
		StartCoroutine(DelaySpawn(spawnTime.GetRandomWithin()));
		if (anim != null) {
			anim.Play("Drop", -1, 0f);
		} 
	}

	private IEnumerator DelaySpawn(float dur) {
		yield return new WaitForSeconds(dur);
		SpawnUnits();
	}

	void Update() {
		if (isDropping) {
			// Falls speed units per second until SpawnUnits clears isDropping.
			transform.position += Vector3.down * (speed * Time.deltaTime);
		}
	}
	
	public void SpawnUnits() {
		int spawnTotal = spawnCount.GetRandomBetween();
		for (int i = 0; i < spawnTotal; i++) {
			SpawnUnit();
		}
		visualContainer.SetActive(false);
		isDropping = false;
		psSpawn.Play(true);
		StartCoroutine(DelayDespawn(2));
	}

	private IEnumerator DelayDespawn(float delay) {
		yield return new WaitForSeconds(delay);
		PoolUtils.Despawn(transform);
	}
	
	private void SpawnUnit() {
		Transform unit = PoolUtils.Spawn(unitPrefab, Vector3.zero, Quaternion.identity);
		MGEggSpawn mgEggSpawn = unit.gameObject.GetOrAddComponent<MGEggSpawn>();
		// Only a unit without an id is tagged and registered, so a pooled unit spawned again isn't
		// added twice.
		if (string.IsNullOrEmpty(mgEggSpawn.id)) {
			mgEggSpawn.id = spawnId;
			MGEggSpawnManager.AddSpawn(mgEggSpawn);
		}
		unit.gameObject.SetActive(true);
		MGBossController_OLD boss = unit.GetComponentInChildren<MGBossController_OLD>();
		if (boss != null) {
			boss.transform.position = transform.position;
			// For boss units the boss child sits at the egg, while the unit root goes to a random
			// point within 2 units of the world origin.
			unit.position = UnityEngine.Random.insideUnitCircle * 2;
			boss.SetLarva();
		} else {
			unit.position = transform.position;
		}
	}

	private void OnEnable() {
		isDropping = false;
		visualContainer.SetActive(true);
		if (anim != null) {
			anim.Play("Ready", -1, 0f);
		}
	}
}
