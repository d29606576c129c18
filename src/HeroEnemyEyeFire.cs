/*
 * Drives an eye enemy that, 1.5 seconds after being enabled, opens two bullet portals at two
 * different random slots around itself and, 15 seconds after being enabled, starts releasing mini
 * drones. OnEnable takes the four slot positions from where the eye is at that moment, so the
 * slots do not follow it if it moves later. Both coroutines share the two WaitForSeconds objects
 * built once in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

public class HeroEnemyEyeFire : MonoBehaviour
{
    /// <summary>
    /// Number of drones WaitSpawnDrone releases, one every 1.5 seconds; zero or less releases none.
    /// </summary>
    public int numDrone;

    Coroutine corSpawnBullet;
    Coroutine corSpawnDrone;
    WaitForSeconds timeSpawnBullet;
    WaitForSeconds timeSpawnDrone;

    Transform mTrans;
    Vector3[] posPortal;

    private void Awake()
    {
        mTrans = gameObject.transform;

        timeSpawnBullet = new WaitForSeconds(1.5f);
        timeSpawnDrone = new WaitForSeconds(15f);
    }

    private void OnEnable()
    {
        // The four portal slots: beside the eye and below it, on both sides.
        posPortal = new Vector3[]
        {
            mTrans.position + new Vector3(-2f, 0f, 0f),
            mTrans.position + new Vector3(2f, 0f, 0f),
            mTrans.position + new Vector3(-2f, -2f, 0f),
            mTrans.position + new Vector3(2f, -2f, 0f)
        };
        corSpawnBullet = StartCoroutine(WaitSpawnBullet());
        corSpawnDrone = StartCoroutine(WaitSpawnDrone());
    }

    private void OnDisable()
    {
        StopCoroutine(corSpawnDrone);
    }

    IEnumerator WaitSpawnBullet()
    {
        yield return timeSpawnBullet;

        Transform portal1 = BulletController.SpawnImpact("BulletPortal", mTrans.position,Quaternion.identity);
        Transform portal2 = BulletController.SpawnImpact("BulletPortal", mTrans.position, Quaternion.identity);
        var firstSlot = 0;

        firstSlot = Random.Range(0, 4);
        portal1.position = posPortal[firstSlot];

        // Rerolls until the second slot differs from the first; with four slots each roll succeeds
        // 3 times in 4.
        var secondSlot = Random.Range(0, 4);

        while (secondSlot == firstSlot)
        {
            secondSlot = Random.Range(0, 4);
        }
        portal2.position = posPortal[secondSlot];
    }

    IEnumerator WaitSpawnDrone()
    {
        yield return timeSpawnDrone;

        for (int i = 0; i < numDrone; i++)
        {
            yield return timeSpawnBullet;
            Transform drone = BulletController.SpawnImpact("HeroEnemyEyeFireMini", mTrans.position, Quaternion.identity);
            // Each drone goes under the eye's parent rather than the eye itself.
            drone.parent = mTrans.parent;
        }
    }

}
