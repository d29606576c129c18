/*
 * Spawns worm enemies at the top edge of the screen, either on demand or in timed random batches.
 * Each worm is tilted away from vertical according to the side it appears on, and is given
 * healTarget. Worms this spawner has registered are killed by zeroing their health when it is
 * disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGSpawnWorms : MonoBehaviour
{
    public bool killOnDisable = true;
    public bool autoSpawn = true;
    [Tooltip("Gap between spawn batches.")]
    public float[] batchGap = new float[2] { 10, 15 };
    [Tooltip("Gap between each worm in one spawn batch.")]
    public float[] wormGap = new float[2] { 1, 2 };
    public int[] spawnCount = new int[2] { 3, 4 };
    public Transform wormContainer;
    public Enemy healTarget;
    public float maxAngle = 10;
    public List<MGWorm> worms = new List<MGWorm>();
    public Transform wormPrefab;

    private float spawnX;
    public void Spawn()
    {
        // Spawn x is limited to 80% of the screen half-width on either side.
        spawnX = Random.Range(-GameManager.screenHalfWidth, GameManager.screenHalfWidth) * 0.8f;
        var worm = PoolUtils.Spawn(wormPrefab, new Vector3(spawnX, GameManager.screenHalfHeight)).GetComponent<MGWorm>();
        worm.transform.SetParent(wormContainer);
        // Pooled worms keep their spawner, so registration happens only on a worm's first use;
        // AddDistinct also guards against duplicates.
        if (worm.spawner == null)
        {
            worm.spawner = this;
            worms.AddDistinct(worm);
        }
        worm.enemy.health = worm.enemy.maxHp;
        // Worms left of centre get a positive z tilt and those on the right a negative one.
        worm.nodes[0].transform.localRotation = spawnX < 0 ? 
            Quaternion.Euler(0, 0, Random.Range(0, 10))
            : Quaternion.Euler(0, 0, Random.Range(0, -10));
        worm.healTarget = healTarget;
    }

    private void OnEnable()
    {
        if (autoSpawn)
        {
            StartCoroutine(_AutoSpawn());
        }
    }

    IEnumerator _AutoSpawn()
    {
        // Each batch waits a random gap, spawns a random number of worms with random pauses
        // between them, and then starts a fresh coroutine for the next batch.
        yield return new WaitForSeconds(batchGap.GetRandomWithin());
        int count = spawnCount.GetRandomBetween();
        for (int i = 0; i < count; i++)
        {
            Spawn();
            yield return new WaitForSeconds(wormGap.GetRandomWithin());
        }
        StartCoroutine(_AutoSpawn());
    }

    private void OnDisable()
    {
        if (killOnDisable)
        {
            if (worms.Count > 0)
            {
                // Iterates over an array copy, so the loop is unaffected if the list changes while
                // health is being zeroed.
                foreach (MGWorm worm in worms.ToArray())
                {
                    worm.enemy.health = 0;
                }
            }
        }
    }
}
