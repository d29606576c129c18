/*
 * Turns a bullet into a chain that jumps from target to target. Shoot resets the chain and stops
 * the bullet. MainLoop then calls Jump every gapDur seconds until Jump refuses, at which point the
 * bullet controller's Destroy2 ends it. Each hit enemy is kept in order, and every frame
 * RefreshPoints draws line segments between the start point and the most recent targets.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MGChainBullet : MonoBehaviour
{
    [Tooltip("Start shooting on enabled.")]
    public bool shootOnEnable = true;
    [Tooltip("LineRenderer for chaining effect.")]
    public LineRenderer lrChain;
    [Tooltip("Maxmimum number of targets the chain is maintained on at the same time.")]
    public int maxLength = 3;
    [Tooltip("Maxmimum number of targets this can jump to. -1 means infinite.")]
    public int maxJumps = 7;
    /// <summary>
    /// Holds the jumps left for the current shot; each Shoot resets it to maxJumps.
    /// </summary>
    private int curJumps = -1;
    [Tooltip("Actual travel or not.")]
    public bool isTeleport = true;
    [Tooltip("Amount of time to travel from a target to another.")]
    public float gapDur = 0.05f;
    [Tooltip("Search range for next target. -1 means infinite.")]
    public float chainRange = -1;
    [Tooltip("Speed of links' texture flow animation.")]
    public float linkAnimSpeed = 5;
    [Tooltip("ParticleSystem for impact effect. Must be in a separated prefab/gameobject so it can be instantiated.")]
    public ParticleSystem psHit;
    public string chainHitId = "PSChainHit";
    [Tooltip("AudioClip to be played on impact.")]
    public AudioClip acHit;
    public BulletController bulletController;

    List<Enemy> enemies = new List<Enemy>();

    Vector3 startPos;
    Transform startTrans;
    Enemy currentTarget;
    private void OnEnable()
    {
        if (shootOnEnable)
        {
            Shoot(transform.position);
        }
    }
    List<LineRenderer> lrs;
    void Awake()
    {
        // Creates one cloned LineRenderer per segment, placed beside lrChain: maxLength 3 gives
        // two clones, enough to link three points.
        if (maxLength > 0)
        {
            lrs = new List<LineRenderer>();
            for (int i = 0; i < maxLength - 1; ++i)
            {
                var lrObj = Instantiate(lrChain.gameObject).GetComponent<LineRenderer>();
                lrs.Add(lrObj);
                lrObj.transform.SetParent(lrChain.transform.parent);
            }
        }
    }
    public void Shoot(Vector3 startPosition, Transform startTransform = null)
    {
        if (enabled == false)
        {
            return;
        }

        // Without a start transform, the chain starts at a fixed position; with one, the first
        // point follows that transform every frame.
        if (startTransform == null)
        {
            this.startPos = startPosition;
            this.startTrans = null;
        }
        else
        {
            this.startTrans = startTransform;
        }

        // Stopping coroutines first cancels the loop of any earlier shot before its state is
        // cleared.
        StopAllCoroutines();
        if (lrChain != null)
        {
            lrChain.SetPositions(new Vector3[] { transform.position, transform.position });
        }
        enemies.Clear();
        curJumps = maxJumps;
        StartCoroutine(MainLoop());

        bulletController.speed = 0;

    }

    IEnumerator MainLoop()
    {
        // Each successful jump waits gapDur and then starts a fresh MainLoop coroutine, so the
        // chain advances one target per gap.
        if (Jump())
        {
            yield return new WaitForSeconds(gapDur);
            StartCoroutine(MainLoop());
        }
        else
        {
            bulletController.Destroy2();
        }
    }

    void Update()
    {
        RefreshPoints();
    }
    List<Vector3> points = new List<Vector3>();
    float textureLengthScale = 2f;
    public void RefreshPoints()
    {
        if (lrChain == null)
        {
            return;
        }
        points.Clear();
        if (startTrans == null)
        {
            points.Add(startPos);
        }
        else
        {
            points.Add(startTrans.position);
        }

        foreach (Enemy e in enemies)
        {
            if (e != null)
            {
                points.Add(e.transform.position);
            }
        }

        // Only the last maxLength points are kept. With maxLength 3, a start point plus four
        // enemies gives five points; the first two are dropped, and the segments run E2-E3 and
        // E3-E4.
        if (points.Count > maxLength)
        {
            points.RemoveRange(0, points.Count - maxLength);
        }

        for (int i = 0; i < maxLength - 1; ++i)
        {
            if (i < points.Count - 1)
            {
                lrs[i].enabled = true;
                lrs[i].SetPosition(0, points[i]);
                lrs[i].SetPosition(1, points[i + 1]);

                // Texture scale grows with segment length at one repeat per 2 units, so a 6-unit
                // link repeats 3 times. The offset scrolls by linkAnimSpeed per second.
                float dist = (points[i] - points[i + 1]).magnitude;
                lrs[i].material.mainTextureScale = new Vector2(dist / textureLengthScale, 1f);
                lrs[i].material.mainTextureOffset -= new Vector2(Time.deltaTime * linkAnimSpeed, 0);
            }
            else
            {
                lrs[i].enabled = false;
            }
        }
    }



    bool Jump()
    {
        // The count limit applies only when maxJumps is positive: maxJumps 7 allows seven jumps,
        // while 0 or -1 never stops on the count.
        if (maxJumps > 0 && curJumps <= 0)
        {
            return false;
        }
        if (currentTarget == null)
        {
            return false;
        }
        enemies.Add(currentTarget);

        if (isTeleport)
        {
            RefreshPoints();
            // In teleport mode, a pooled hit effect is spawned by chainHitId, told to follow the
            // target and played, and the bullet itself moves onto the target.
            MGChainBullet_Hit hit = PoolUtils.Spawn<MGChainBullet_Hit>(chainHitId, currentTarget.transform.position);
            hit.target = currentTarget.transform;
            hit.transform.position = currentTarget.transform.position;
            hit.ps.Play(true);
            transform.position = currentTarget.transform.position;
        }
        curJumps--;

        return true;
    }
}
