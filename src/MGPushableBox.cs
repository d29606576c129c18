/*
 * A falling box in one of the manager's columns. Damage it takes is banked and, once the push
 * cooldown has run out, turned into an upward jump. The box is then snapped to the manager's
 * height grid and checked for a line of aligned boxes. Near the screen bottom it charges and fires
 * its shot once. On disable it leaves the manager's static list and its row slot. Awake reads
 * MGPushableBoxManager.instance, so the manager must exist before any box wakes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class MGPushableBox : Enemy
{
    public float pushCooldown = -1f;
    public float fallSpeed = 0.5f;
    public SpriteRenderer srSlot;
    public ParticleSystem psShotCharge;
    public AudioClip acShotCharge;
    public GameObject sprite;
    public UbhBaseShot_OLD shot;
    public int boxIndex;
    public Collider2D boxCol;
    public Animator boxAnim;
    public ParticleSystem psCharge;
    public ParticleSystem psExp;
    public ParticleSystem psPush;
    public MGAnimShake shaker;

    float distancePerDamage;
    float pushDamageTaken;

    /// <summary>
    /// Heights above the screen bottom: charging starts below 2 units and the shot fires at 1 unit.
    /// </summary>
    private float shotChargeY = 2f;
    private float shotReleaseY = 1f;
    bool isShooting;

    float screenBottomY;

    protected void Awake()
    {
        screenBottomY = -GameManager.screenHalfHeight;
        // pushDamage points of damage push the box up by pushDistance.
        distancePerDamage = MGPushableBoxManager.instance.pushDistance / MGPushableBoxManager.instance.pushDamage;
    }

    public void PlayExpSeq()
    {
        StartCoroutine(_PlayExpSeq());
    }

    /// <summary>
    /// The collider is off for the whole sequence. After expSeqDuration the shaker is hidden and
    /// the explosion particles play, when they are set.
    /// </summary>
    IEnumerator _PlayExpSeq()
    {
        boxCol.enabled = false;
        boxAnim.Play("ExpSeq", -1, 0f);
        psCharge.Play(true);
        shaker.gameObject.SetActive(true);
        yield return new WaitForSeconds(MGPushableBoxManager.expSeqDuration);
        shaker.gameObject.SetActive(false);
        if (psExp != null)
        {
            psExp.Play(true);
        }
    }

    IEnumerator Shoot()
    {
        // Update calls Shoot every frame once the box is below the charge height, and this flag
        // lets only the first run go on.
        if (isShooting)
        {
            yield break;
        }
        boxCol.enabled = false;
        isShooting = true;
        psShotCharge.Play(true);
        // Waits one frame at a time until the box has fallen past the release height.
        while (transform.position.y > screenBottomY + shotReleaseY)
        {
            yield return 0;
        }
        psShotCharge.Stop(true);
        shot.Shot();
        sprite.SetActive(false);
    }

    /// <summary>
    /// Falls, gets pushed by the damage taken since the last push once the cooldown is over, and
    /// charges its shot near the bottom of the screen.
    /// </summary>
    protected void Update()
    {
        transform.position += Vector3.down * (fallSpeed * Time.deltaTime);
        if (pushCooldown > 0f)
        {
            pushCooldown -= Time.deltaTime;
        }
        else if (pushDamageTaken > 0f)
        {
            // With the defaults pushDistance 0.25 and pushDamage 4, each damage point is worth
            // 0.0625 units, so 40 banked damage lifts the box 2.5 units.
            Push(pushDamageTaken * distancePerDamage);
            pushDamageTaken = 0f;
        }
        if (transform.position.y < screenBottomY + shotChargeY)
        {
            StartCoroutine(Shoot());
        }
    }

    // Damage waits in pushDamageTaken until the next push.
    protected override float OnHpChanged(float delta)
    {
        // Subtracting delta means a negative hp change grows the bank (a delta of -40 adds 40),
        // while a positive change shrinks it.
        pushDamageTaken -= delta;
        return base.OnHpChanged(delta);
    }

    public void Push(float distance)
    {
        // Restarting the cooldown here caps pushes from Update at one per cooldown, 0.05 seconds
        // by default.
        pushCooldown = MGPushableBoxManager.instance.pushCooldown;
        transform.position += Vector3.up * distance;
        // Snapping happens before the alignment check, so heights are compared on the same grid.
        MGPushableBoxManager.instance.CorrectPos(this);

        if (psPush != null)
        {
            psPush.Play(true);
        }

        MGPushableBoxManager.instance.CheckAlignedBox(this);
    }

    protected virtual void OnDisable()
    {
        pushDamageTaken = 0f;
        MGPushableBoxManager.RemoveBox(this);
        // The slot is cleared only if it still points at this box, since a later spawn in the same
        // column may already have replaced it.
        if (MGPushableBoxManager.instance != null && MGPushableBoxManager.instance.boxesInRow[boxIndex] == this)
        {
            MGPushableBoxManager.instance.boxesInRow[boxIndex] = null;
        }
    }
}
