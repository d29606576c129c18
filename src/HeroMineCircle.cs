using UnityEngine;
using DG.Tweening;

public class HeroMineCircle : MonoBehaviour
{
    Transform mTrans;

    private void Awake()
    {
        mTrans = gameObject.transform;
    }

    /// <summary>
    /// Rises to y = 8 in one second and then returns to the pool, unless it touches the floor
    /// before that.
    /// </summary>
    private void OnEnable()
    {
        mTrans.DOMoveY(8f, 1f).SetEase(Ease.Linear).OnComplete(
        () =>
        {
            PoolUtils.Despawn(mTrans);
        });
    }

    // A mine back in the pool drops its rise, so the rise cannot despawn it again once reused.
    private void OnDisable()
    {
        mTrans.DOKill();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("flore"))
        {
            // Touching the floor explodes the mine and despawns it.
            BulletController.SpawnImpact("Explosion", transform.position, Quaternion.identity, ImpactType.BulletImpact, true);
            PoolUtils.Despawn(mTrans);
        }
    }
}
