using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// An enemy, boss part or boss. Player bullets, lasers and bombs lower its health; at 0 it dies:
/// score, bonus and crystal drops, effect and sound, then it is despawned (pooled enemies) or
/// destroyed (bosses and enemies placed in a wave). It can fire eggs and raise a shield.
/// </summary>
public class Enemy : MonoBehaviour
{
    public float hp;
    public float maxHp;
    public bool boss;
    public bool enemyOld;
    public int typeEnemy;
    public bool dropBonus;
    public int percentBonus;
    public int pointForDie;
    public bool isFire;
    public bool isLoop;
    public float timeLoop;
    public float delayStartFire;
    public float speedBullet;
    public bool isShield;
    public float delayTimeShield;
    public GameObject shield;
    public Image hpBoss;

    float randomTimeShot;
    Animator anim;
    EnemyFly enemyFly;

    /// <summary>
    /// Every change of health goes through OnHpChanged, which may scale it; a change that takes
    /// a living enemy to 0 or less kills it.
    /// </summary>
    public float health
    {
        get
        {
            return hp;
        }
        set
        {
            bool alive = hp > 0;
            hp = Mathf.Max(0f, hp + OnHpChanged(value - hp));
            if (alive)
            {
                CheckDie();
            }
        }
    }

    protected virtual float OnHpChanged(float delta)
    {
        return delta;
    }

    protected void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        enemyFly = GetComponent<EnemyFly>();
    }

    void OnEnable()
    {
        // Enemies placed in a wave or spawned without SetInfo start with their own settings;
        // StartNew restarts this for the ones SpawnEnemy sets up.
        StartCoroutine(Begin(0f, 0));
    }

    protected void Start()
    {
        // Max hp is at least the starting hp, e.g. when left at 0 in the inspector.
        if (maxHp < hp)
        {
            maxHp = hp;
        }
    }

    protected void Update()
    {
        if (hpBoss != null && maxHp > 0)
        {
            hpBoss.fillAmount = hp / maxHp;
        }
    }

    public void SetInfo(int hp, int percentBonus, int pointForDie, float delayStartFire, float speedBullet, bool isFire, bool isLoop, float timeLoop, bool isShield, float timeDelayShield, int typeEnemy, float randomTimeShot)
    {
        this.hp = hp;
        maxHp = hp;
        // Always true here; percentBonus decides the chance when the enemy dies.
        dropBonus = true;
        this.percentBonus = percentBonus;
        this.pointForDie = pointForDie;
        this.delayStartFire = delayStartFire;
        this.speedBullet = speedBullet;
        this.isFire = isFire;
        this.isLoop = isLoop;
        this.timeLoop = timeLoop;
        this.isShield = isShield;
        delayTimeShield = timeDelayShield;
        this.typeEnemy = typeEnemy;
        this.randomTimeShot = randomTimeShot;
    }

    /// <summary>
    /// Waits delay seconds (the time the enemy takes to fly in), then sets the animator state
    /// and starts firing and the shield.
    /// </summary>
    public void StartNew(float delay, int state)
    {
        StopAllCoroutines();
        StartCoroutine(Begin(delay, state));
    }

    IEnumerator Begin(float delay, int state)
    {
        if (shield != null)
        {
            shield.SetActive(false);
        }
        yield return new WaitForSeconds(delay);
        if (anim != null)
        {
            anim.SetInteger("state", state);
            anim.SetInteger("type", typeEnemy);
        }
        if (isFire)
        {
            StartCoroutine(Fire());
        }
        if (isShield && shield != null)
        {
            StartCoroutine(LoopShield());
        }
    }

    /// <summary>
    /// One egg after delayStartFire, then one every timeLoop while isLoop; each wait gets up to
    /// randomTimeShot more seconds so a wave does not fire all at once.
    /// </summary>
    IEnumerator Fire()
    {
        yield return new WaitForSeconds(delayStartFire + Random.Range(0f, randomTimeShot));
        do
        {
            if (GameManager.state == GameManager.State.Playing)
            {
                EBull bull = PoolUtils.Spawn<EBull>("EBull", transform.position, Quaternion.identity);
                bull.speed = speedBullet;
                bull.Move(speedBullet);
            }
            yield return new WaitForSeconds(timeLoop + Random.Range(0f, randomTimeShot));
        }
        while (isLoop);
    }

    /// <summary>
    /// The shield comes up after delayTimeShield and goes down after the same time again.
    /// </summary>
    IEnumerator LoopShield()
    {
        while (true)
        {
            yield return new WaitForSeconds(delayTimeShield);
            shield.SetActive(!shield.activeSelf);
        }
    }

    /// <summary>
    /// Called with the shield object a laser hit; the shield comes back on the enemy's next
    /// shield turn.
    /// </summary>
    public static void BreakShield(GameObject shieldObj)
    {
        if (MGEffectManager.psEnemyShieldDisrupt != null)
        {
            MGEffectManager.PlayShieldDisruptEffect(shieldObj.transform.position);
        }
        shieldObj.SetActive(false);
    }

    public void UpHp(int hpUp)
    {
        hp += hpUp;
    }

    public void TakeDame(int _dame)
    {
        health -= _dame;
    }

    /// <summary>
    /// Hits on inactive or already dead enemies are ignored. A flying enemy reacts as to a bullet
    /// hit, and is stunned for second seconds when given (the bomb).
    /// </summary>
    public void TakeDamageByLazer(float dmg, float second = 0f)
    {
        if (!gameObject.activeSelf || hp <= 0)
        {
            return;
        }
        health -= dmg;
        if (hp > 0 && enemyFly != null)
        {
            enemyFly.TakeDmg();
            if (second > 0)
            {
                enemyFly.Stun(second);
            }
        }
    }

    public void CheckDie()
    {
        if (hp <= 0)
        {
            Die();
        }
    }

    protected void AddDeathScore()
    {
        Singleton<Score>.Instance.AddPoint(pointForDie);
        GameManager.Instance.addScore((int)maxHp);
    }

    /// <summary>
    /// A pending powerUp or superPower drops bonus 10 or 11 instead of the random one. Otherwise
    /// the bonus drops when a roll in 0..99 is at most percentBonus.
    /// </summary>
    protected virtual void Die()
    {
        AddDeathScore();
        if (ItemManager.powerUp)
        {
            Drop(10);
            ItemManager.powerUp = false;
        }
        else if (ItemManager.superPower)
        {
            Drop(11);
            ItemManager.superPower = false;
        }
        else if (dropBonus && Random.Range(0, 100) <= percentBonus)
        {
            PlayerController player = PlayerController.Instance;
            int randomBonusIndex = BonusController.GetRandomType(player.typeBull, player.levelBull, player.minDropBonusDuration);
            // -1 means no bonus. Any type other than 20 stamps lastSpawShipTime.
            if (randomBonusIndex != -1)
            {
                Drop(randomBonusIndex);
                if (randomBonusIndex != 20)
                {
                    TSingleton<GameContext>.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
                }
            }
        }
        GameManager.Instance.DropCrystal();
        BulletController.SpawnImpact("EffDie", transform.position, Quaternion.identity, ImpactType.DeadExplosion, true);
        SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_ENEMY_DIE);
        // A bat ends itself at 0 hp with its own explosion.
        if (GetComponent<EggBat>() == null)
        {
            Des();
        }
    }

    void Drop(int index)
    {
        var bonus = PoolUtils.Spawn<BonusController>("Bonus", transform.position, Quaternion.identity);
        bonus.SetType(index);
    }

    /// <summary>
    /// Removes the enemy without a reward. Pooled enemies count down their spawner's wave and go
    /// back to the pool; bosses and enemies placed in a wave are destroyed.
    /// </summary>
    public virtual void Des()
    {
        GameManager.enemyList.Remove(this);
        if (boss || enemyOld)
        {
            Destroy(gameObject);
        }
        else
        {
            SpawnEnemy.count--;
            transform.DOKill();
            PoolUtils.Despawn(transform);
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (hp <= 0)
        {
            return;
        }
        if (c.CompareTag("protect10"))
        {
            // A ship-10 ball is used up on the enemy and deals its damage.
            c.gameObject.SetActive(false);
            Player.Instance.ship10Controller.countBall--;
            Player.Instance.ship10Controller.CheckBallState();
            health -= c.GetComponent<BallProtectShip10>().dmg;
        }
        else if (c.gameObject.tag == "bull")
        {
            BulletController bulletController = c.gameObject.GetComponent<BulletController>();
            // A raised shield takes the bullet instead.
            if (shield != null && shield.activeSelf)
            {
                return;
            }
            // Invisible bullets deal dmgPerEnemy to enemies and dmg to bosses; some bullets add a
            // percentage of max hp.
            float dmg = bulletController.InvisibleBullet && !boss ? bulletController.dmgPerEnemy : bulletController.dmg;
            dmg += maxHp * (boss ? bulletController.dmgPercentagePerBoss : bulletController.dmgPercentagePerEnemy) / 100f;
            health -= dmg;
            // Invisible bullets pass through and lose 30 percent. Bullets of type 31 and skill-10
            // bullets also survive the hit.
            if (bulletController.InvisibleBullet)
            {
                bulletController.DecreaseDamageAfterHitEnemy(30);
            }
            else if (bulletController.GetTypeBullet() != 31 && !bulletController.isSkill10)
            {
                bulletController.Destroy();
            }
        }
    }
}
