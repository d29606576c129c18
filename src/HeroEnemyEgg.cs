/*
 * Hatches EggBat enemies at intervals and then hands off to a shot controller. Every timeSpawn
 * seconds WaitSpawn spawns a bat if the egg is inside the play area and reschedules itself until
 * maxSpawn bats exist; after that it starts gunShot if one is assigned.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroEnemyEgg : MonoBehaviour
{
    //Const
    public UbhShotCtrl_OLD gunShot;
    public float timeSpawn;
    public int maxSpawn = 3;

    //Components
    WaitForSeconds waitSpawn;
    Transform mTrans;
    int countSpawn;
    Coroutine corSpawn;

    private void Awake()
    {
        mTrans = gameObject.transform;
        waitSpawn = new WaitForSeconds(timeSpawn);
        MGExtraPool.CreatePool("XP_EggBat");
    }

    private void OnEnable()
    {
        countSpawn = 0;
        corSpawn = StartCoroutine(WaitSpawn());
    }

    private void OnDestroy()
    {
        if (corSpawn != null)
        {
            StopCoroutine(corSpawn);
        }
    }

    IEnumerator WaitSpawn()
    {
        yield return waitSpawn;
        // Outside x -3.5..3.5 and y -2.5..5 the spawn is skipped and not counted, so an egg that
        // stays out of bounds keeps retrying.
        if (mTrans.position.x > -3.5f && mTrans.position.x < 3.5f && mTrans.position.y < 5f && mTrans.position.y > -2.5f)
        {
            Transform bat = BulletController.SpawnImpact("EggBat", mTrans.position, Quaternion.identity);
            bat.parent = mTrans.parent;
            // Each bat gets a twentieth of the egg's hp; for example, 200 hp gives 10.
            bat.GetComponent<Enemy>().hp = transform.GetComponent<Enemy>().hp / 20;
            countSpawn++;
        }
        if (countSpawn < maxSpawn)
        {
            corSpawn = StartCoroutine(WaitSpawn());
        }
        else if (gunShot != null)
        {
            gunShot.StartShotRoutine();
        }
    }
}
