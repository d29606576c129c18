/*
 * Runs two in-game power-up buttons, a bomb and an invisibility shield, whose availability and
 * running state live in static ItemManager flags. Pressing the bomb hides the buttons, spawns 30
 * explosions and hits every Enemy and Stone at random delays, then two seconds later clears isInvi
 * and calls ShowItem. Pressing invisibility shows the shield object for a timed period before
 * clearing isInvi. ShowItem lays out whichever buttons are still available, but only while no
 * power-up runs and time is not at normal speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemInGamePlay : Singleton<ItemInGamePlay>
{
    public GameObject objBoom;
    public GameObject objInvisiable;
    public GameObject objShied;

    private bool checkClick;
    private bool checkShow;

    private void Start()
    {
        ShowItem();
    }

    public void BoomClick()
    {
        ItemManager.activeBoom = false;
        // Holding isInvi true makes ShowItem return early until EndBoom clears it.
        ItemManager.isInvi = true;
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_BOMB);
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollow>().ShakeCamera();
        for (int i = 0; i < 30; i++)
        {
            StartCoroutine(CreateBoom(Random.Range(0f, 1.5f)));
        }
        Enemy[] enemies = FindObjectsOfType<Enemy>();
        Stone[] stones = FindObjectsOfType<Stone>();
        for (int i = 0; i < enemies.Length; i++)
        {
            StartCoroutine(DestroyEnemy(Random.Range(0f, 1f), enemies[i]));
        }

        for (int i = 0; i < stones.Length; i++)
        {
            StartCoroutine(DestroyStone(Random.Range(0f, 1f), stones[i]));
        }
        HiddenItem();
        // Set after HiddenItem, so EndBoom still drops time scale to 0.1 unless HiddenItem runs
        // again in the meantime.
        checkShow = true;
        StartCoroutine(EndBoom());
    }

    IEnumerator DestroyEnemy(float delayTime, Enemy target)
    {
        yield return new WaitForSeconds(delayTime);
        float time = 5;
        int cardLevel = PlayerPrefs.GetInt("CardSheildTime", 0);
        if(cardLevel != 0)
        {
            // Card level 2 gives 5 + (1 + 2) = 8 as the second argument; level 0 leaves it at 5.
            time += (1 + cardLevel);
        }
        target.TakeDamageByLazer(1000f, time);
    }
    IEnumerator DestroyStone(float delayTime, Stone target)
    {
        yield return new WaitForSeconds(delayTime);
        target.TakeDamageByLaser(1000f);
    }

    IEnumerator CreateBoom(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        PoolUtils.Spawn("Explosion", new Vector3(Random.Range(-3.4f, 3.4f), Random.Range(-4f, 6f), 0f), Quaternion.identity);
    }
    IEnumerator EndBoom()
    {
        yield return new WaitForSeconds(2);
        if (checkShow) Time.timeScale = 0.1f;
        ItemManager.isInvi = false;
        ShowItem();
    }

    public void InviClick()
    {
        ItemManager.activeInvi = false;
        objShied.SetActive(true);
        ItemManager.isInvi = true;
        StartCoroutine(StartInvi());
    }
    public void ShowItem()
    {
        checkShow = true;
        // checkShow was already set above, so a later coroutine end can still slow time even when
        // this call shows nothing.
        if (ItemManager.isInvi) return;
        // Exact equality with 1 means buttons appear only while time is slowed or stopped, such as
        // at the 0.1 scale the coroutines set.
        if (Time.timeScale == 1) return;
        int shownCount = 0;
        if (ItemManager.activeBoom)
        {
            objBoom.SetActive(true);
            shownCount += 1;
        }
        if (ItemManager.activeInvi)
        {
            objInvisiable.SetActive(true);
            shownCount += 1;
        }
        if (shownCount == 0) return;
        // One button sits centred at x 0; two sit at x -150 and 150.
        if (shownCount == 1)
        {
            objBoom.transform.localPosition = new Vector3(0, 150, 0);
            objInvisiable.transform.localPosition = new Vector3(0, 150, 0);
        }
        else
        {
            objBoom.transform.localPosition = new Vector3(-150, 150, 0);
            objInvisiable.transform.localPosition = new Vector3(150, 150, 0);
            // Past parent x -2.1 the bomb button moves to centre; past 2.1 the invisibility button
            // does.
            if (this.transform.parent.position.x <= -2.1f)
            {
                objBoom.transform.localPosition = new Vector3(0, 150, 0);
            }
            if (this.transform.parent.position.x >= 2.1f)
            {
                objInvisiable.transform.localPosition = new Vector3(0, 150, 0);
            }
        }

    }
    public void HiddenItem()
    {
        checkShow = false;
        objBoom.SetActive(false);
        objInvisiable.SetActive(false);
    }

    IEnumerator StartInvi()
    {
        float time = 10;
        int cardLevel = PlayerPrefs.GetInt("CardSheildTime", 0);
        if(cardLevel != 0)
        {
            // Level 3 gives 10 + 6 = 16 seconds, also copied into the child DownTimeShield
            // countdown if one exists; level 0 keeps 10 and leaves the countdown untouched.
            time += (cardLevel * 2);
            DownTimeShield shieldCountdown = gameObject.GetComponentInChildren<DownTimeShield>();
            if (shieldCountdown != null)
            {
                shieldCountdown.timeShield = time;
            }
        }
        yield return new WaitForSeconds(time);
        ItemManager.isInvi = false;
        objShied.SetActive(false);
        if (checkShow) Time.timeScale = 0.1f;
    }
}
