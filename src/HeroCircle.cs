/*
 * Gives a circle five hit points that drop by one each time a HeroMine collider enters it. Each
 * hit hides the top hp bar segment, turns on the laser below it, shows a flash, spawns an
 * explosion and despawns the mine. The final hit starts a delayed sequence that shows the death
 * effects and then destroys the parent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroCircle : MonoBehaviour
{
    public Transform circleTrans;
    public GameObject parentCircle;
    public GameObject fxDie;
    public GameObject flash;
    public GameObject flash2;
    public GameObject[] hpBar;
    public GameObject[] laser;

    //Variable
    int baseHP = 5;
    int totalHP;
    bool isAttack;

    private void Start()
    {
        totalHP = baseHP;
    }

    private void OnDestroy()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Once hp is gone the circle is only waiting to be destroyed and takes no more hits.
        if (collision.CompareTag("HeroMine") && totalHP > 0)
        {
            totalHP--;
            // As totalHP runs from 4 down to 0, hpBar needs five entries and laser four; the first
            // hit turns off hpBar[4] and turns on laser[3].
            hpBar[totalHP].SetActive(false);
            if (totalHP > 0)
            {
                laser[totalHP - 1].SetActive(true);
            }
            flash.SetActive(true);
            BulletController.SpawnImpact("Explosion", collision.transform.position, Quaternion.identity, ImpactType.BulletImpact, true);
            PoolUtils.Despawn(collision.transform);

            if (totalHP == 0)
            {
                StartCoroutine(WaitDestroy());
            }
        }    
    }

    void Update()
    {

    }

    IEnumerator WaitDestroy()
    {
        // Half a second, then the death effects, then 0.9 s more, so the parent goes 1.4 s after
        // the last hit.
        yield return new WaitForSeconds(0.5f);
        flash2.SetActive(true);
        fxDie.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        Destroy(parentCircle);
    }
}
