/*
 * Spawns ships through the base spawner on a repeating coroutine, and can give each ship's healer
 * the owner as its target. A ship count cap and a death penalty can hold spawning back. While held
 * back, a looping spawner re-checks every 0.5 seconds, and a non-looping one stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGSpawner : MGSimpleSpawner
{
    public bool spawnOnEnable = true;
    public MGBossController_OLD owner;
    public bool loop = true;
    public float gap = 2;
    public MGTweener[] spawnTweens;
    public ParticleSystem spawnEffect;
    public float spawnDelay = 0;

    private bool isFirstSpawn = true;
    public float healthMult = 1;

    public float deathPenalty = 5f;
    private float currentDeathPenalty = -1;

    public void ApplyDeathPenalty()
    {
        // A maxShipCount of 0 or less means no cap, so no penalty applies.
        if (maxShipCount <= 0) return;
        // Penalises only near the cap, e.g. max 4 with 3 alive blocks spawning for deathPenalty
        // seconds.
        if (GetAliveShipCount() >= maxShipCount - 1)
        {
            currentDeathPenalty = deathPenalty;
        }
    }

    private void Update()
    {
        if (currentDeathPenalty > 0)
        {
            currentDeathPenalty -= Time.deltaTime;
        }
    }

    private void OnEnable()
    {
        currentDeathPenalty = -1;
        if (spawnOnEnable)
        {
            StartSpawning();
        }
    }

    public void StartSpawning()
    {
        // Replaces the spawnedShips list with a new empty one and re-arms the one-time spawnDelay.
        spawnedShips = new List<MGEnemy>();
        isFirstSpawn = true;
        StartCoroutine(_Spawn());
    }

    IEnumerator _Spawn()
    {
        if (currentDeathPenalty <= 0)
        {
            // Spawns when the cap is 0 (unlimited) or alive ships are below the cap.
            if (maxShipCount == 0 || GetAliveShipCount() < maxShipCount)
            {
                if (isFirstSpawn)
                {
                    if (spawnDelay > 0)
                    {
                        yield return new WaitForSeconds(spawnDelay);
                    }
                }
                isFirstSpawn = false;
                foreach (MGTweener twn in spawnTweens)
                {
                    twn.PlayForward();
                }
                if (spawnEffect != null)
                {
                    spawnEffect.Play();
                }

                var ship = Spawn();
                ship.parentSpawner = this;
                if (owner != null)
                {
                    var healer = ship.GetComponent<MGHealer>();
                    if (healer != null)
                    {
                        healer.targetShip = owner;
                    }
                }
                if (!loop)
                {
                    yield break;
                }
                // Each successful spawn waits gap seconds and then chains a new coroutine instead
                // of looping inside this one.
                yield return new WaitForSeconds(gap);
                StartCoroutine(_Spawn());
                yield break;
            }
        }
        if (loop)
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(_Spawn());
        }
    }
}
