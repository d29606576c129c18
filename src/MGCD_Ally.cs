/*
 * Runs one allied unit in the convoy-defense minigame. The unit walks horizontally toward the edge
 * opposite the side it was enabled on, loses health when EBull colliders touch it, and reports its
 * death to MGMinigame_ConvoyDefense. Spawn refills health, and Update moves the unit and returns
 * it to the pool once it passes the far edge. OnDisable removes it from the minigame's allies list
 * and from its lane slot.
 */
using UnityEngine;

public class MGCD_Ally : MonoBehaviour
{
    public int laneIndex = -1;
    public AudioClip[] acHeavyHit;
    public AudioClip[] acDeadScream;
    public AudioClip[] acExplosion;
    public MGRandomExpDestruction exp;

    public float moveSpeed = 1;
    public float bulletDamage = 100;
    public Animator anim;
    public Transform prefabFxDie;
    public MGProgressBar healthBar;
    public float health
    {
        get => hp;
        set
        {
            hp = value;
            if (healthBar != null)
            {
                healthBar.progress = hp / maxHp;
            }
        }
    }
    public float hp;
    public void TakeHit(float damage)
    {
        if (isDead == true)
        {
            return;
        }

        // Health is clamped to 0..maxHp. For example, hp 150 with damage 100 and maxHp 200 gives
        // 50, while damage 300 gives 0, which triggers Die.
        health = Mathf.Clamp(hp - damage, 0, maxHp);

        if (hp <= 0)
        {
            Die();
        }
    }

    public float maxHp;
    public bool isDead = false;

    public Transform container;

    public void Die()
    {
        isDead = true;
        PoolUtils.Despawn(transform);

        if (prefabFxDie != null)
        {
            PoolUtils.Spawn(prefabFxDie, transform.position, Quaternion.identity).gameObject.SetActive(true);
        }

        exp.StartExploding();
        MGMinigame_ConvoyDefense.instance.OnAllyDie();
    }

    public void Spawn()
    {
        isDead = false;
        // A stored hp above maxHp raises maxHp first: hp 300 with maxHp 200 makes both 300 before
        // health is refilled.
        if (hp > maxHp)
        {
            maxHp = hp;
        }

        health = maxHp;
    }

    private bool fromLeft = false;
    private Vector3 moveDir;
    private void Update()
    {
        transform.position += moveDir * (moveSpeed * Time.deltaTime);
        if (MGMinigame_ConvoyDefense.instance != null)
        {
            spawnPointX = MGMinigame_ConvoyDefense.instance.spawnPoint_Ally.position.x;
        }
        // The ally despawns just past the mirror of the spawn point. With spawnPointX 8, the
        // default when no minigame instance exists, it keeps moving until |x| exceeds 8.1.
        if(Mathf.Abs(transform.position.x) > Mathf.Abs(spawnPointX) + 0.10f)
        {
            PoolUtils.Despawn(transform);
        }
    }
    float spawnPointX = 8;

    private void OnDisable()
    {
        if (MGMinigame_ConvoyDefense.instance != null)
        {
            MGMinigame_ConvoyDefense.instance.allies.RemoveSafely(this);
            
            // The slot is cleared only if this ally still holds it, so a newer ally already placed
            // in that lane keeps it.
            if (laneIndex >= 0 && MGMinigame_ConvoyDefense.instance.allyLanes[laneIndex] == this)
            {
                MGMinigame_ConvoyDefense.instance.allyLanes[laneIndex] = null;
            }
        }
        laneIndex = -1;
    }

    private void OnEnable()
    {
        // Direction is fixed by the side of x = 0 the ally is on when enabled, so its position
        // must be set before it is activated; coming from the right, the container is mirrored
        // with x scale -1.
        fromLeft = transform.position.x < 0;
        if (fromLeft == true)
        {
            moveDir = Vector3.right;
            container.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            moveDir = Vector3.left;
            container.localScale = new Vector3(-1, 1, 1);
        }
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.GetComponent<EBull>() != null)
        {
            c.gameObject.GetComponent<EBull>().HitFlore();
            TakeHit(bulletDamage);
        }
    }
}
