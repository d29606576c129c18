/*
 * Spawns mineCount mines from the pool at the origin and gives their transforms to a
 * MGRandomPlacer to spread out.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGMineThrower : MonoBehaviour
{
	public int mineCount = 4;
	List< MGAttractMine> mines = new List<MGAttractMine>();
	public MGRandomPlacer placer;
	public GameObject prefabMine;

	public void ThrowMines() {
		// Creates a placer with an empty list when none is assigned.
		if (placer == null) {
			placer = new MGRandomPlacer();
			placer.objects = new List<Transform>();
		}

		// Both lists are rebuilt on each call, so placement covers only this throw's mines.
		mines.Clear();
		placer.objects.Clear();

		for (int i = 0; i < mineCount; i++) {
			MGAttractMine m = PoolUtils.Spawn(prefabMine.transform, Vector3.zero, new Quaternion(0, 0, 0, 0) ).GetComponent<MGAttractMine>();
			mines.Add(m);
			placer.objects.Add( m.transform );
		}
		placer.Place();
	}
}
