/*
 * Spawns a pooled ship at this transform, fills a missing hp or maxHp from the other value, hides
 * disableOnSpawn, plays the spawn effect and records the ship. GetAliveShipCount drops destroyed
 * entries and counts ships with positive health. OnDisable zeroes the health of each tracked ship
 * and starts a new list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGSimpleSpawner : MonoBehaviour
{
	public AudioClip acSpawn;
	public int maxShipCount = 10;
	public int[] spawnPhaseShot;
	public GameObject disableOnSpawn;
	public GameObject prefabShip;
	public ParticleSystem psSpawn;

	public List<MGEnemy> spawnedShips;

	public MGEnemy Spawn()
	{
		if (spawnedShips == null)
		{
			spawnedShips = new List<MGEnemy>();
		}

		MGEnemy newShip = PoolUtils.Spawn(prefabShip.transform, transform.position, Quaternion.identity)
			.GetComponentInChildren<MGEnemy>();
		// hp 0 with maxHp 50 gives hp 50; hp 30 with maxHp 0 gives maxHp 30; if both are set or
		// both are zero, nothing changes.
		if (newShip.hp == 0 && newShip.maxHp > 0)
		{
			newShip.hp = newShip.maxHp;
		}
		else if (newShip.hp > 0 && newShip.maxHp == 0)
		{
			newShip.maxHp = newShip.hp;
		}
		newShip.GetComponentInChildren<MoreMountains.CorgiEngine.PathMovement>(true);
		newShip.transform.position = transform.position;
		if (disableOnSpawn != null)
		{
			disableOnSpawn.SetActive(false);
		}

		if (psSpawn != null)
		{
			psSpawn.Play(true);
		}

		// A pool can hand back an instance already listed, so Contains keeps out duplicates.
		if (!spawnedShips.Contains(newShip))
		{
			spawnedShips.Add(newShip);
		}
		return newShip;
	}

	public int GetAliveShipCount()
	{
		int total = 0;
		// Walks backwards so RemoveAt does not skip entries; the null test also catches destroyed
		// Unity objects. The list must exist, so this needs a prior Spawn or OnDisable.
		for (int i= spawnedShips.Count - 1; i >= 0; i--)
		{
			if (spawnedShips[i] == null)
			{
				spawnedShips.RemoveAt(i);
				continue;
			}
			// The count uses health, not the hp field adjusted in Spawn.
			if (spawnedShips[i].health > 0f)
			{
				total++;
			}
		}
		return total;
	}

	void OnDisable()
	{
		StopAllCoroutines();
		if (spawnedShips != null)
		{
			foreach (MGEnemy e in spawnedShips)
			{
				if (e != null)
				{
					e.health = 0;
				}
			}
		}
		spawnedShips = new List<MGEnemy>();
	}
}
