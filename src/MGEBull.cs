/*
 * A bullet that explodes into a second pattern. On enable it waits a random time within
 * explodeDelayRange, then Explode places an MGEBullExplosion at the bullet, sets itself as the
 * owner, restarts and fires the explosion, and deactivates the bullet.
 */
using UnityEngine;
using System;
using System.Collections;

public class MGEBull : MonoBehaviour {

    [Tooltip("Piece to be spawned on explode.")]
    public GameObject prefabExplosion;
    MGEBullExplosion explosion;
    
    [Tooltip("Must have exactly 2 elements to work.")] 
    public float[] explodeDelayRange = new float[2];

    [Tooltip("Use default (world zero) rotation.")] 
    public bool useDefRotation;
    
    public float speedMult = 1;
    public int expBullNumOverride;
    public bool reuseExp;

    void OnEnable() {
        // Both bounds must be positive; a zero bound turns off the timed explosion, but Explode
        // can still be called directly.
        if (explodeDelayRange.Length == 2 && explodeDelayRange[0] > 0 && explodeDelayRange[1] > 0 && prefabExplosion != null) {
            StartCoroutine(DelayExplode());
        }
    }

    private IEnumerator DelayExplode() {
        yield return new WaitForSeconds(UnityEngine.Random.Range(explodeDelayRange[0], explodeDelayRange[1]));
        Explode();
    }

    public void Explode() {
        // With reuseExp the first spawned explosion is kept and fired again each time; otherwise a
        // new pooled instance is spawned for every explosion.
        if (!reuseExp || (explosion == null && prefabExplosion != null)) {
            explosion = PoolUtils.Spawn(prefabExplosion.transform, transform.position,
                    Quaternion.identity).GetComponent<MGEBullExplosion>();
            explosion.transform.SetParent(UbhObjectPool.Instance.transform);
        }
        if (explosion != null) {
            explosion.owner = this;
            explosion.transform.position = transform.position;
            explosion.transform.rotation = useDefRotation
                    ? Quaternion.Euler(Vector3.zero)
                    : transform.rotation;
            // Deactivating before activating re-fires the enable callbacks of the explosion's
            // components, even when it is still active from a previous use.
            explosion.gameObject.SetActive(false);
            explosion.gameObject.SetActive(true);
            explosion.Explode();
        }
        Destroy();
    }

    public void Destroy() {
        gameObject.SetActive(false);
    }
}
