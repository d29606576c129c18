/*
 * Runs a timed ball-firing skill for one ship. When enabled, it resets five balls, waits, shows
 * the skill, then fires one ball per interval until none remain and starts the cycle again. The
 * coroutines hand off to each other instead of looping, and they share countBall and timeSkill.
 * ChangeLife switches to a revived mode with a shorter interval, new ball sprites and a short
 * attack lockout, and balls fire only while isRelife is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ship10Controller : MonoBehaviour
{
    public GameObject skillShip10;
    public GameObject[] ballShip10;
    public Animator animShip10;
    public GameObject fxRelife;
    public Sprite sprBallSkin2;

    public Transform posStartLeft;
    public Transform posEndLeft;
    public Transform posStartRight;
    public Transform posEndRight;

    /// <summary>
    /// Indexed by PlayerController.Instance.levelBull, so that level must stay within 0 to 13 for
    /// these 14 entries.
    /// </summary>
    private float[] dmgSkill = new float[] { 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 80 };
    public float[] dmgBall = new float[] { 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75 };

    public bool isAllowAttack = true;

    /// <summary>
    /// Remaining balls; DisableSkill resets it to 5 and each shot lowers it by one.
    /// </summary>
    public int countBall = 5;
    public bool isRelife = false;

    WaitForSeconds timeSkill;

    Transform mTransform;
    WaitForSeconds timeFxBullet;

    void Awake()
    {
        mTransform = gameObject.transform;
        // Cached waits avoid allocating a new object on every yield; ChangeLife replaces timeSkill
        // to shorten the interval.
        timeSkill = new WaitForSeconds(5f);
        timeFxBullet = new WaitForSeconds(0.2f);
    }

    void OnEnable()
    {
        isAllowAttack = true;

        StartCoroutine(WaitReActiveSkill());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// After each interval, fires from the first ball that is still active, then reschedules itself
    /// until countBall reaches 0 and hands off to WaitReActiveSkill. Without isRelife nothing
    /// lowers the count, so it keeps rescheduling every interval.
    /// </summary>
    IEnumerator WaitAttackSkill()
    {
        yield return timeSkill;

        if (isRelife)
        {
            foreach (GameObject ball in ballShip10)
            {
                if (ball.activeInHierarchy)
                {
                    FireSkill(ball.transform.position, dmgSkill[PlayerController.Instance.levelBull]);
                    ball.SetActive(false);
                    countBall--;
                    // The break limits each tick to a single ball.
                    break;
                }
            }
        }

        if (countBall > 0)
        {
            StartCoroutine(WaitAttackSkill());
        }
        else
        {
            StartCoroutine(WaitReActiveSkill());
        }
    }

    IEnumerator WaitReActiveSkill()
    {
        // Hides the skill and restores all five balls before the wait, so the next cycle starts
        // full.
        DisableSkill();

        yield return timeSkill;

        ReStartSkill();
    }

    public void CheckBallState()
    {
        if (countBall <= 0)
        {
            skillShip10.SetActive(false);
        }
    }

    public void DisableSkill()
    {
        skillShip10.SetActive(false);
        // Assumes ballShip10 has at least five entries.
        for (int i = 0; i < 5; i++)
        {
            ballShip10[i].SetActive(true);
        }

        countBall = 5;
    }

    public void ChangeLife()
    {
        // Stops the running cycle first, so only the attack chain started below runs after the
        // revive.
        StopAllCoroutines();
        timeSkill = new WaitForSeconds(4.5f);

        if (!isRelife)
        {
            isRelife = true;
        }

        for (int i = 0; i < 5; i++)
        {
            ballShip10[i].GetComponent<Image>().sprite = sprBallSkin2;
        }

        StartCoroutine(ShowFxRelife());

        animShip10.enabled = true;

        ReStartSkill();
    }

    public void StopSkill()
    {
        StopAllCoroutines();
    }

    public void ReStartSkill()
    {
        skillShip10.SetActive(true);
        StartCoroutine(WaitAttackSkill());
    }

    IEnumerator ShowFxRelife()
    {
        // Blocks attacks for 1.5 s; the effect then stays visible for one more timeSkill wait,
        // which is 4.5 s after ChangeLife.
        isAllowAttack = false;
        fxRelife.SetActive(true);

        StartCoroutine(PlaySoundRelife());

        yield return new WaitForSeconds(1.5f);
        isAllowAttack = true;

        yield return timeSkill;
        fxRelife.SetActive(false);
    }

    IEnumerator PlaySoundRelife()
    {
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_BOMB);
        yield return new WaitForSeconds(0.35f);
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_TRANSFORM10);

    }

    private void FireSkill(Vector3 posFire, float dmg)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, which leaves the damage equal to the
        // base value.
        int powerUp = PlayerPrefs.GetInt("PowerUpShip" + 10);
        BulletController ball = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(Vector3.zero));

        float damage = dmg;
        // Adds powerUp times the percentage of the base damage. For example, with a percentage of
        // 10, powerUp 2 and dmg 20, the result is 20 + 2*10*20/100 = 24.
        damage = damage + (powerUp * PlayerController.UPGRADE_DAMAGE_PERCENTAGE * dmg / 100);


        ball.setBull(56, 14, damage, 17, null, 56);
    }
}
