/*
 * Reacts to HeroMine colliders by logging a label for its trap type, then spawning a boss-hit
 * effect and despawning the mine. typeTrap values 1 to 4 each log a name; any other value logs
 * nothing but still uses up the mine.
 */
using UnityEngine;

public class HeroCircleOption : MonoBehaviour
{
    public int typeTrap;

    private void OnEnable()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("HeroMine"))
        {
            switch (typeTrap)
            {
                case 1:
                    Debug.Log("TRAP HOLE");
                    break;
                case 2:
                    Debug.Log("TRAP ROCKET");
                    break;
                case 3:
                    Debug.Log("TRAP GIFT");
                    break;
                case 4:
                    Debug.Log("TRAP LASER");
                    break;
            }
            BulletController.SpawnImpact("EffBossHit", collision.transform.position, Quaternion.identity, ImpactType.BulletImpact, true);
            PoolUtils.Despawn(collision.transform);
        }    
    }
}
