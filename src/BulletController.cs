/*
 * Controls one pooled player bullet from setup to despawn. A spawner calls one of the set methods,
 * which picks a sprite and collider, applies the saved card damage bonus, and either gives a
 * straight velocity or starts MoveDir to home on a target. Update and the trigger handler end the
 * bullet when it leaves the screen, reaches its burst height, runs out its short timer or hits a
 * shield, and can spawn ring or fan sub-bullets. Destroy and Destroy2 play effects chosen by
 * typeBull, then reset colliders, rotation and velocity before pooling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletController : MonoBehaviour
{
    /// <summary>
    /// typeBull codes with their own physics and cleanup in setBull, Destroy and Destroy2.
    /// </summary>
    public const int NIGHT_MARE = 31;
    public const int BULLET_SKILL10 = 56;
    public float dmg;
    public float dmgPerEnemy;
    public float dmgPercentagePerBoss;
    public float dmgPercentagePerEnemy;
    public float speed;
    private Vector3 localPosition;
    private bool isMove;
    public Sprite[] imageBull;

    public Sprite[] imageBullMini;

    public Collider2D[] coll;

    /// <summary>
    /// True only when setBull was given sprite 41.
    /// </summary>
    public bool InvisibleBullet
    {
        get; private set;
    }

    private int typeBull;

    /// <summary>
    /// Set to 1 by setBull for sprite 15. Update turns it into a timed Destroy and clears it.
    /// </summary>
    private float sec;

    private float y;

    private float x;

    public ParticleSystem effect;

    private Transform mTransform;

    private SpriteRenderer mSpriteRenderer;

    private Rigidbody2D mRigidbody2D;

    private bool hasEffect;

    private BoxCollider2D bullet9Box;
    public LayerMask maskCheck;
    public GameObject fxSkill10;

    public bool isSkill10;

    /// <summary>
    /// Height, rolled between 3 and 6 on each enable, at which types 50 to 54 burst.
    /// </summary>
    private float randomY10;

    private Vector3 scaleBullet;

    public Transform RefTransform
    {
        get
        {
            return mTransform;
        }
    }

    public int GetTypeBullet()
    {
        return typeBull;
    }

    private void Awake()
    {
        mTransform = transform;
        mSpriteRenderer = GetComponent<SpriteRenderer>();
        mRigidbody2D = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        randomY10 = UnityEngine.Random.Range(3f, 6f);
        // A time-out left from the bullet's last use must not end this one.
        CancelInvoke("Destroy");
    }

    private void ChangeMainBullet9BoxSize(int box, int levelBullet)
    {
    }

    /// <summary>
    /// Adds 5% per saved card level, and levels above 4 count as 0.
    /// </summary>
    public static void CalculateCardDamage(ref float damage)
    {
        var cardLevel = PlayerPrefs.GetInt("CardDamage");
        if (cardLevel > 4) cardLevel = 0;
        // 100 damage at card level 3 becomes 100 + 5 × 3 = 115.
        damage = damage + (damage / 20f) * cardLevel;
    }

    public static Transform SpawnImpact(string pool, Vector3 pos, Quaternion rot, ImpactType iType = ImpactType.BulletImpact, bool limit = false)
    {
        // A limited impact is skipped while its type already has impactCountMax effects showing.
        if (limit && MGEffectManager.impactCountMax.ContainsKey(iType) && MGEffectManager.isMaxImpactCount(iType))
        {
            return null;
        }
        return PoolUtils.Spawn(pool, pos, rot);
    }

    public void setBull(int img, int box, float damage, float sp, Transform dir = null, int type = 0,
        int levelBullet = 0, float dmgPercentagePerBoss = 0f, float dmgPercentagePerEnemy = 0f,
        float damagePerEnemy = 0)
    {
        isSkill10 = false;
        if (img == 41) InvisibleBullet = true;
        else InvisibleBullet = false;
        mSpriteRenderer.sprite = imageBull[img];
        // Only this collider is switched on. Destroy and Destroy2 disable every collider before
        // pooling, so each reuse starts with just one active.
        coll[box].enabled = true;
        if (InvisibleBullet) ChangeMainBullet9BoxSize(box, levelBullet);
        this.dmgPercentagePerBoss = dmgPercentagePerBoss;
        this.dmgPercentagePerEnemy = dmgPercentagePerEnemy;
        CalculateCardDamage(ref damage);
        // Both the main and the per-enemy damage get the card bonus.
        CalculateCardDamage(ref damagePerEnemy);
        dmg = damage;
        dmgPerEnemy = damagePerEnemy;
        speed = sp;
        typeBull = type;
        if (img == 15) sec = 1f;

        // The skill-10 effect is a child that stays on from a previous use unless cleared here.
        if (type != BULLET_SKILL10 && fxSkill10.activeInHierarchy)
        {
            fxSkill10.SetActive(false);
        }

        // Negative gravity keeps accelerating the bullet along world up from a start of 0.3 ×
        // speed. The early return means type 30 never homes.
        if (type == 30)
        {
            mRigidbody2D.gravityScale = -5;
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.3f;
            return;
        }

        if (type == NIGHT_MARE)
        {
            mRigidbody2D.gravityScale = -0.05f;
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.3f;
            return;
        }
        else if (type == BULLET_SKILL10)
        {
            isSkill10 = true;
            fxSkill10.SetActive(true);
            mRigidbody2D.gravityScale = 0f;
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
        }
        else
        {
            mRigidbody2D.gravityScale = 0f;
        }

        if (dir != null)
        {
            StartCoroutine(MoveDir(dir));
            return;
        }
        // Straight shots move at half of speed: speed 10 gives velocity 5, while MoveDir uses the
        // full 10.
        mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
    }

    public void setBullMini(int img, int box, float damage, float sp, Transform dir = null, int type = 0,
        int levelBullet = 0)
    {
        mSpriteRenderer.sprite = imageBullMini[img];
        coll[box].enabled = true;
        CalculateCardDamage(ref damage);
        dmg = damage;
        speed = sp;
        typeBull = type;
        mRigidbody2D.gravityScale = 0f;
        if (dir != null)
        {
            StartCoroutine(MoveDir(dir));
            return;
        }
        mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
    }

    public void setBullet(float dmg, float sp, Transform dir = null, int type = 20, float dirMaxDelta = 15f)
    {
        typeBull = type;
        CalculateCardDamage(ref dmg);
        // Skin 2 adds 50% after the card bonus: 100 with card level 2 becomes 110, then 165.
        var isSkinDamage = ItemManager.indexSkinSpaceship7 == 2;
        if (isSkinDamage)
        {
            dmg += dmg * 0.5f;
        }
        this.dmg = dmg;

        if (type == 20)
        {
            if (isSkinDamage)
                mSpriteRenderer.sprite = imageBull[43];
            else
                mSpriteRenderer.sprite = imageBull[21];
            coll[8].enabled = true;
        }
        else
        {
            // Without the skin, non-20 types keep the sprite they already have.
            if (isSkinDamage)
                mSpriteRenderer.sprite = imageBull[0];
            coll[0].enabled = true;
        }

        speed = sp;
        if (dir != null)
        {
            StartCoroutine(MoveDir(dir, dirMaxDelta));
            return;
        }
        mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
    }
    public void DecreaseDamageAfterHitEnemy(float downPercentage)
    {
        // Each hit removes a share of the damage left: 100 at 25% becomes 75, then 56.25. Only a
        // share of 100% or more brings it to zero and despawns.
        dmgPerEnemy -= (dmgPerEnemy * downPercentage / 100);
        dmg -= (dmg * downPercentage / 100);
        if (dmg <= 0 || dmgPerEnemy <= 0)
            Destroy();
    }

    public void setBulletRocket(float dmg, float sp, Transform dir = null, int type = 30, float dirMaxDelta = 15f)
    {
        typeBull = type;
        // Same card bonus as CalculateCardDamage, written inline.
        var cardLevel = PlayerPrefs.GetInt("CardDamage");
        if (cardLevel > 4) cardLevel = 0;
        dmg += (dmg / 20f) * cardLevel;
        this.dmg = dmg;

        mSpriteRenderer.sprite = imageBull[0];
        if (type == 20) coll[8].enabled = true;
        else coll[0].enabled = true;
        speed = sp;
        if (dir != null)
        {
            StartCoroutine(MoveDir(dir, dirMaxDelta));
            return;
        }
        mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
    }

    public void setBulletRocketMini(float dmg, float sp, Transform dir = null, float valueScale = 0.5f, int type = 60,
        float dirMaxDelta = 15f)
    {
        typeBull = type;
        var cardLevel = PlayerPrefs.GetInt("CardDamage");
        if (cardLevel > 4) cardLevel = 0;
        dmg += (dmg / 20f) * cardLevel;
        this.dmg = dmg;
        mSpriteRenderer.sprite = imageBullMini[0];
        // The scale is set on the pooled transform, so every later use of this object keeps it.
        scaleBullet.Set(valueScale, valueScale, 1f);
        mTransform.localScale = scaleBullet;
        coll[0].enabled = true;
        // The halved speed is used as is for both straight and homing flight: sp 12 gives 6 either
        // way.
        speed = sp / 2.0f;
        if (dir != null)
        {
            StartCoroutine(MoveDir(dir, dirMaxDelta));
            return;
        }
        mRigidbody2D.velocity = mTransform.up.normalized * speed;
    }

    private IEnumerator MoveDir(Transform dir, float dirMaxDelta = 15f)
    {
        while (true)
        {
            // A missing or inactive target makes the bullet snap to z = 0, so it flies straight
            // up.
            if (dir != null && dir.gameObject.activeSelf)
            {
                var z = GetZangleFromTwoPosition(mTransform, dir);
                // The turn is capped at dirMaxDelta degrees per frame, so turning rate depends on
                // frame rate.
                var zTo = Mathf.MoveTowardsAngle(mTransform.eulerAngles.z, z, dirMaxDelta);
                mTransform.SetEulerAnglesZ(zTo);
            }
            else
            {
                mTransform.SetEulerAnglesZ(0f);
            }

            mRigidbody2D.velocity = mTransform.up.normalized * speed;
            // Waits one frame; the loop runs until the coroutine is stopped.
            yield return 0;
        }
    }

    public float GetZangleFromTwoPosition(Transform fromTrans, Transform toTrans)
    {
        var angle = 0f;
        if (fromTrans == null || toTrans == null) return angle;
        var deltaX = toTrans.position.x - fromTrans.position.x;
        var deltaY = toTrans.position.y - fromTrans.position.y;
        // Atan2(dx, dy) measures clockwise from up, and negating it gives Unity's
        // counter-clockwise z. A target directly right gives 90, then -90, which turns up toward
        // the right.
        angle = Mathf.Atan2(deltaX, deltaY) * Mathf.Rad2Deg;
        angle = -Get360Angle(angle);
        return angle;
    }

    public float Get360Angle(float angle)
    {
        while (angle < 0f) angle += 360f;
        while (360f < angle) angle -= 360f;
        return angle;
    }

    private void LookRotationObj()
    {
    }

    private void Update()
    {
        if (sec == 1f)
        {
            // Lifetime is 0.2 + 0.01 × (typeBull - 1) seconds, so a ring sub-bullet of type 0
            // lives 0.19 s.
            Invoke("Destroy", (0.2f + 0.01f * (typeBull - 1)));
            sec = 0f;
        }

        y = mTransform.position.y;
        x = mTransform.position.x;
        // Types 50 to 54 burst through Destroy once they climb past randomY10.
        if ((50 <= typeBull && typeBull <= 54) && y >= randomY10)
        {
            Destroy();
        }

        // Leaving the camera height or |x| ≥ 10 despawns the bullet quietly, with auto set so no
        // hit effect plays.
        if (y <= -ItemManager.sizeYCamera - 1f || y >= ItemManager.sizeYCamera ||
            x >= 10f || x <= -10f)
        {
            Destroy2(true);
        }
    }

    private void FireSubBullet(Vector3 posFire, float rot, float damage)
    {
        // Ring sub-bullet: sprite 15 and collider 5, at speed 10 and type 0.
        PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0, 0, rot)))
            .setBull(15, 5, damage, 10);
    }

    private void FireSubBullet()
    {
        var subBullet = PoolUtils.Spawn<BulletController>("BullPlayer", mTransform.position,
            Quaternion.Euler(new Vector3(0, 0, 0f)));
        subBullet.setBull(15, 7, dmg * 0.5f, speed, null, 2);
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        // Shields stop any bullet, even outside Playing, and with auto set no boss-hit effect
        // plays.
        if (c.CompareTag("ShieldEnemy"))
        {
            PoolUtils.Spawn("EffHitBull8", mTransform.position, Quaternion.identity);
            Destroy2(true);
        }
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }

        if (typeBull > 0 && typeBull < 20 && c.CompareTag("Ebull") &&
            c.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            // Integer division groups the types: 1 to 7 give 6 pieces, 8 to 14 give 8, and 15 to
            // 19 give 10.
            var maxSize = 6 + (typeBull - 1) / 7 * 2;
            for (var i = 0; i < maxSize; i++)
            {
                // The damage is split evenly around the ring: typeBull 9 with dmg 80 fires 8
                // pieces 45° apart, each with 10. The bullet itself is not despawned here.
                FireSubBullet(mTransform.position, 360f / maxSize * i, dmg / maxSize);
            }
        }
    }

    private void Stop()
    {
        if (!isMove)
        {
            return;
        }

        isMove = false;
        mRigidbody2D.velocity = Vector2.zero;
    }

    private void Move()
    {
        if (isMove)
        {
            return;
        }
        else
        {
            isMove = true;
            mRigidbody2D.velocity = mTransform.up.normalized * speed * 0.5f;
        }
    }

    public void Destroy2(bool auto = false)
    {
        // When auto is true, only the fire-ball child of NIGHT_MARE is cleaned up and no effect
        // spawns.
        if (typeBull >= 20 && typeBull < 30)
        {
            if (!auto)
                PoolUtils.Spawn("EffBossHit", mTransform.position + Vector3.up / 2f, Quaternion.identity);
        }
        else if (typeBull == 30)
        {
            if (!auto)
                PoolUtils.Spawn("EffBossHit", mTransform.position + Vector3.up / 2f, Quaternion.identity);
        }
        else if (typeBull == 100)
        {
            if (!auto)
                PoolUtils.Spawn("EffBossHit", mTransform.position + Vector3.up / 2f, Quaternion.identity);
        }
        else if (typeBull == NIGHT_MARE)
        {
            var fireBall = GetComponentInChildren<FireBallParticle>();
            if (fireBall != null)
            {
                PoolUtils.Despawn(fireBall.transform, false);
            }
        }

        // This reset keeps setBull's rule of one active collider per reuse and a fresh upright
        // start.
        for (var i = 0; i < coll.Length; i++) coll[i].enabled = false;
        mTransform.rotation = Quaternion.Euler(Vector3.zero);
        mRigidbody2D.velocity = Vector2.zero;
        PoolUtils.Despawn(mTransform);
    }

    private void DestryFireBallParticle()
    {
        var fireBall = GetComponentInChildren<FireBallParticle>();
        if (fireBall != null)
        {
            PoolUtils.Despawn(fireBall.transform, false);
        }
    }

    public void Destroy()
    {
        if (typeBull >= 20 && typeBull < 30)
        {
            PoolUtils.Spawn("EffBossHit", mTransform.position + Vector3.up / 2f, Quaternion.identity);
        }
        else if (typeBull == 30)
        {
            // Types 30 and 100 show the hit effect on about half of their deaths.
            if (UnityEngine.Random.Range(0, 2) == 0)
                PoolUtils.Spawn("EffBossHit", mTransform.position + Vector3.up / 2f, Quaternion.identity);
        }
        else if (typeBull == 100)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
                PoolUtils.Spawn("EffBossHit", mTransform.position + Vector3.up / 2f, Quaternion.identity);
        }
        else if (typeBull == NIGHT_MARE)
        {
            DestryFireBallParticle();

        }
        else if (50 <= typeBull && typeBull <= 54)
        {
            PoolUtils.Spawn("EffBossHit", mTransform.position + Vector3.up / 2f, Quaternion.identity);

            SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_BULLET10);
            // Fans out ten sub-bullets in mirrored pairs at ±5, ±15, ±30, ±45 and ±60 degrees. The
            // right side uses negative angles, and each side gets a target from its own circle
            // cast.
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(0.6f, 0f, 0f), -15, getDirRight());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(-0.6f, 0f, 0f), 15, getDirLeft());

            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(0.7f, 0f, 0f), -30, getDirRight());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(-0.7f, 0f, 0f), 30, getDirLeft());

            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(0.5f, 0f, 0f), -5, getDirRight());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(-0.5f, 0f, 0f), 5, getDirLeft());

            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(0.8f, 0f, 0f), -45, getDirRight());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(-0.8f, 0f, 0f), 45, getDirLeft());

            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(0.8f, 0f, 0f), -60, getDirRight());
            PlayerController.Instance.FireSubBull10(mTransform.position + new Vector3(-0.8f, 0f, 0f), 60, getDirLeft());

        }
        else if (typeBull == 60)
        {
            PoolUtils.Spawn("EffBossHit", mTransform.position + Vector3.up / 2f, Quaternion.identity);
        }

        for (var i = 0; i < coll.Length; i++) coll[i].enabled = false;
        mTransform.rotation = Quaternion.Euler(Vector3.zero);
        mRigidbody2D.velocity = Vector2.zero;
        PoolUtils.Despawn(mTransform);
    }
    private Transform getDirRight()
    {
        // Sweeps a 7.2-radius circle from one unit right of the bullet, 12.8 units along its up
        // axis against maskCheck. It returns the first collider's transform, or null when nothing
        // is hit.
        RaycastHit2D hit = Physics2D.CircleCast(mTransform.position + Vector3.right, 7.2f, (Vector2)mTransform.up, 12.8f, maskCheck);
        if (hit.collider != null)
        {
            return hit.collider.transform;
        }
        return null;
    }
    private Transform getDirLeft()
    {
        RaycastHit2D hit = Physics2D.CircleCast(mTransform.position + Vector3.left, 7.2f, (Vector2)mTransform.up, 12.8f, maskCheck);
        if (hit.collider != null)
        {
            return hit.collider.transform;
        }
        return null;
    }
}
