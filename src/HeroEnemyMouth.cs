/*
 * Runs a mouth enemy that repeatedly plays an attack animation and spawns a wave of pooled minis
 * at posSpawn. It records every mini in a list so that disabling the mouth despawns them all.
 * WaitSpawn repeats by starting a fresh coroutine rather than looping, and it stops after
 * timeSpawn waves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class HeroEnemyMouth : MonoBehaviour
{
    public int typeMouth;
    public Transform posSpawn;
    public int numMini;
    public int maxMini;
    public Animator anim;

    WaitForSeconds waitSpawn;
    WaitForSeconds waitSpawn2;
    int timeSpawn;
    float countSpawn;

    List<HeroEnemyMouthMini> miniList;

    Coroutine corSpawn;

    private void Awake()
    {
        waitSpawn = new WaitForSeconds(3f);
        waitSpawn2 = new WaitForSeconds(1f);
    }

    private void OnEnable()
    {
        miniList = new List<HeroEnemyMouthMini>();
        corSpawn = StartCoroutine(WaitSpawn());
        // Integer division gives the number of waves: maxMini 10 with numMini 3 gives 3 waves of 3
        // minis. numMini must not be zero. Setting this after StartCoroutine is fine because the
        // coroutine first reads it after a 4 second wait.
        timeSpawn = maxMini / numMini;
        countSpawn = 0f;
    }

    IEnumerator WaitSpawn()
    {
        yield return waitSpawn;
        anim.SetTrigger("isAttack");
        yield return waitSpawn2;
        for (int i = 0; i < numMini; i++)
        {
            SpawnMini();
        }
        countSpawn = countSpawn + 1f;

        // The count rises after each wave, so with timeSpawn 3 the waves stop after the third.
        if (countSpawn<timeSpawn)
        {
            corSpawn = StartCoroutine(WaitSpawn());
        }
    }

    private void OnDisable()
    {
        StopCoroutine(corSpawn);

        if (miniList.Count != 0)
        {
            for (int i = 0; i < miniList.Count; i++)
            {
                miniList[i].BeDestroy();
            }
        }
    }

    void SpawnMini()
    {
        // typeMouth picks the pooled prefab: 1 and 2 each have their own, and any other value uses
        // the third.
        if (typeMouth == 1)
        {
            Transform trans = BulletController.SpawnImpact("HeroEnemyMouthMini", posSpawn.position, Quaternion.identity);
            miniList.Add(trans.GetComponent<HeroEnemyMouthMini>());
        }
        else if (typeMouth == 2)
        {
            Transform trans = BulletController.SpawnImpact("HeroEnemyMouthMini2", posSpawn.position, Quaternion.identity);
            miniList.Add(trans.GetComponent<HeroEnemyMouthMini>());
        }
        else
        {
            Transform trans = BulletController.SpawnImpact("HeroEnemyMouthMini3", posSpawn.position, Quaternion.identity);
            miniList.Add(trans.GetComponent<HeroEnemyMouthMini>());
        }
    }
}
