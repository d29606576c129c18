/*
 * Moves this object along its local down axis at speed each frame. It is removed once its parent
 * leaves x -8 to 8 or y -14 to 14, when it touches a "flore", "destroyall" or "shield" collider,
 * or when it meets certain player bullets. HitFlore only deactivates the object when speed is 0
 * and otherwise returns it to the pool.
 */
using UnityEngine;

public class EBull : MonoBehaviour {
    public Sprite[] sprites;
    public float speed;
    Transform mTransform;
    private void Awake()
    {
        mTransform = transform;
    }

    float x, y;
    public void Move(float speed)
    {
        this.speed = speed;
        // The int overload of Random.Range excludes the upper bound, so any index of sprites can
        // be chosen.
        GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
    }

    void Update()
    {
        mTransform.Translate(Vector3.down * Time.deltaTime * speed);
        // Bounds are tested on the parent's local position, so the object needs a parent
        // transform.
        y = mTransform.parent.localPosition.y;
        x = mTransform.parent.localPosition.x;
        if (speed == 0)
        {
            if (y <= -14 || y >= 14 || x <= -8 || x >= 8)
            {
                HitFlore();
            }
        }
        else
        {
            if (y <= -14 || y >= 14 || x <= -8 || x >= 8)
            {
                HitFlore();
            }
        }
        
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if(c.CompareTag("flore") || c.CompareTag("destroyall"))
        {
            HitFlore();
        }
        else if(c.CompareTag("shield"))
        {
            HitFlore();
            
            PoolUtils.Spawn("EffHitBull8", mTransform.position + Vector3.up / 2, Quaternion.identity);
        }
        else if(c.CompareTag("bull"))
        {
            PlayerController player = PlayerController.Instance;
            // A player bullet cancels this one only for these two pairings of
            // PlayerController.typeBull and bullet type; only the first pairing spawns the hit
            // effect.
            if(player != null && player.typeBull == 8 && c.GetComponent<BulletController>().GetTypeBullet() == 31)
            {
                HitFlore();
                PoolUtils.Spawn("EffHitBull8", mTransform.position + Vector3.up / 2, Quaternion.identity);
            }
            if (player != null && player.typeBull == 9 && c.GetComponent<BulletController>().GetTypeBullet() == 56)
            {
                HitFlore();
            }
                
        }
    }

    public void HitFlore()
    {
        if (speed == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            PoolUtils.Despawn(mTransform);
        }
    }

    void Des()
    {
    }
}
