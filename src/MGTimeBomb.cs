/*
 * Each time the bomb is enabled it runs one timed cycle. First comes a warning phase with sprites
 * and warning particles. Then an explosion grows the collider from minSize to full scale. Finally
 * the bomb despawns to the pool or deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;

public class MGTimeBomb : MonoBehaviour
{
    public bool usePool = true;
    public AudioClip acWarning, acExplosion;
    public ParticleSystem psWarning, psExplosion;
    public float lifeTime = 1.5f;
    public float expFxDur = .5f;
    public float expBlastDur = .2f;

    public Collider2D col;
    public GameObject spriteContainer;

    Tween twnExp;
    public static Vector3 minSize = new Vector3(.001f, .001f, .001f);
    void OnEnable()
    {
        StartCoroutine(DelayExplode());
    }

    IEnumerator DelayExplode()
    {
        // Kills a blast tween left over from an earlier cycle before resetting.
        MGUtils.KillTween(twnExp);
        col.gameObject.SetActive(false);
        spriteContainer.SetActive(true);
        psWarning.Play(true);
        // With the defaults this is a 1.5 s warning followed by 0.5 s of explosion, and the
        // collider grows during the first 0.2 s of the explosion.
        yield return new WaitForSeconds(lifeTime);
        psWarning.Stop(true);
        spriteContainer.SetActive(false);
        col.gameObject.SetActive(true);
        psExplosion.Play(true);
        col.transform.localScale = minSize;
        twnExp = col.transform.DOScale(1, expBlastDur);
        yield return new WaitForSeconds(expFxDur);
        if (usePool)
            PoolUtils.Despawn(transform, false);
        else
            gameObject.SetActive(false);
    }

}
