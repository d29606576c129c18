/*
 * A pooled hit effect that keeps moving with its target and returns itself to the pool once its
 * particles stop playing.
 */
using UnityEngine;

public class MGChainBullet_Hit : MonoBehaviour
{
    public ParticleSystem ps;
    public Transform target;
    private void Update()
    {
        if (ps.isPlaying == false)
        {
            PoolUtils.Despawn(transform);
        }

        if (target != null && target.transform.position != transform.position)
        {
            transform.position = target.transform.position;
        }
    }
}
