/*
 * Moves a mother enemy between fixed points and releases batches of mini enemies. After
 * timeStartMove seconds, MoveMother tweens to a random saved point, waits for the tween plus a
 * pause, spawns a batch while fewer than timeSpawnMini batches have been released, and then
 * restarts itself. The points are read once in Awake, so moving the marker transforms later does
 * not change the route.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyMother : MonoBehaviour
{
    //Const
    public Transform posSpawn;
    public Transform[] posMove;

    [Header("Setting")]
    public float timeStartMove;
    public int timeSpawnMini;
    public int miniEnemy;
    public int miniEnemyHp;
    public float timeWaitMove;
    public float timeMove;

    //Variable
    Transform mTrans;
    List<Vector3> savePosMove;
    WaitForSeconds wait1;
    int countTimeSpawn = 0;
    int totalMiniSpawned = 0;

    private void Awake()
    {
        mTrans = gameObject.transform;
        // The delay is built once from inspector values, so changing timeMove or timeWaitMove at
        // runtime leaves it unchanged.
        wait1 = new WaitForSeconds(timeMove + timeWaitMove);
        savePosMove = new List<Vector3>();
        for (int i = 0; i < posMove.Length; i++)
        {
            savePosMove.Add(posMove[i].position);
        }
    }

    private void OnEnable()
    {
        StartCoroutine(WaitMove());
    }

    IEnumerator WaitMove()
    {
        yield return new WaitForSeconds(timeStartMove);
        StartCoroutine(MoveMother());
    }

    IEnumerator MoveMother()
    {
        // The integer Range excludes its maximum, so any index from 0 to Count-1 can come up,
        // including the current point again.
        int randomPos = Random.Range(0, savePosMove.Count);
        mTrans.DOMove(savePosMove[randomPos], timeMove);
        yield return wait1;
        if (countTimeSpawn < timeSpawnMini)
        {
            SpawnMiniEnemy();
            countTimeSpawn++;
        }

        StartCoroutine(MoveMother());
    }

    void SpawnMiniEnemy()
    {
        // One roll gives a type shared by the whole batch, and typeRoll chooses with even odds
        // between that type and a new random type for each mini, all in 0..4.
        int sharedType = Random.Range(0, 5);
        int typeRoll = Random.Range(0, 2);
        for (int i = 0; i < miniEnemy; i++)
        {
            Enemy baseEnemy = PoolUtils.Spawn<Enemy>("MiniEnemy", posSpawn.position, Quaternion.identity);
            baseEnemy.hp = miniEnemyHp;
            // The static counter goes up once for each mini spawned.
            SpawnEnemy.count++;
            if(typeRoll == 0)
            {
                baseEnemy.typeEnemy = Random.Range(0, 5);
            }
            else
            {
                baseEnemy.typeEnemy = sharedType;
            }

        }
    }

}
