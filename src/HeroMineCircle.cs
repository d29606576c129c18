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

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("flore"))
        {
            // Touching the floor explodes the mine and despawns it.
            BulletController.SpawnImpact("Explosion", base.transform.position, Quaternion.identity, ImpactType.BulletImpact, true);
            PoolUtils.Despawn(mTrans);
        }
    }
}
