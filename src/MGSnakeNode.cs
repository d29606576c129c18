/*
 * Drives one body segment of a snake-shaped enemy and its call-in, charge, merge and track-fire
 * behaviour. CallIn starts _CallIn, which restores the enemy's health, optionally shows a warning
 * at a random height, and tweens the node there. When the tween finishes, Charge lights each
 * charge level in turn and then sets isMerging. Update then flies the node back to the snake and
 * hands it to snake.AddNode. Separately, ReorderPieces derives sprite sorting, index and idle
 * animation phase from prevNode, and Update turns container toward the player while
 * isTrackingPlayer is set.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class MGSnakeNode : MonoBehaviour
{
    private static bool waterfallOrder = true;

    private float matrixWarnDur = 1f;
    public float callInWarningDur = 2f;

    public float chargeTimeMult = 1.2f;

    private float mergeMoveSpeed = 10f;
    private float callInWarpDur = 0.3f;

    private float trackMult = 1f;

    public UnityEvent onStopUsingSkill_1;
    public Transform container;

    public MGBoxCol2DLine matrixLink;
    public ParticleSystem psMatrixLink;
    public LineRenderer lrMatrixWarn;
    public bool isUsingSkill;

    public MGSnake snake;
    public int index;
    public Enemy enemy;

    public MGSnakeNode prevNode;

    public SpriteRenderer[] bodyPieces;
    public SpriteRenderer[] wingPieces;

    public Transform mTransform;
    public Transform nextNodePos;

    public Animator anim;

    public bool isCallingIn;
    public GameObject fxCallInWarp;
    public AudioClip acCallInWarp;
    public ParticleSystem psCallInWarning;
    public ParticleSystem psCallInArrive;
    [Tooltip("Charge time = charge levels in seconds.")]
    public GameObject[] chargeLevels;
    public ParticleSystem psChargeLevelUp;
    public ParticleSystem psChargeFinish;
    public AudioSource asrcChargeLevelUp;

    bool isMerging;
    public AudioClip acMerge;

    public SpriteRenderer[] flashSRs;
    Vector3 mergeTargetPos;

    int order;

    Tween twnCallIn;
    Vector3 targetCallInPos;

    public bool isTrackingPlayer;
    public GameObject matrixShotWarn;

    /// <summary>
    /// Brings every flash sprite to full alpha and fades it to zero over 2 seconds; DOKill first
    /// stops any running fade so repeated calls restart from opaque.
    /// </summary>
    public void Flash()
    {
        foreach (SpriteRenderer sr in flashSRs)
        {
            sr.DOKill();
            sr.SetAlpha(1);
            sr.DOFade(0, 2).SetEase(Ease.InExpo);
        }
    }

    void Awake()
    {
        mTransform = transform;
    }

    void Update()
    {
        // A node with no snake despawns itself back to the pool on its next frame.
        if (snake == null)
        {
            PoolUtils.Despawn(transform);
            return;
        }

        if (isMerging)
        {
            mergeTargetPos = snake.transform.position;
            transform.rotation = Quaternion.LookRotation(Vector3.forward, transform.position - mergeTargetPos);
            transform.position = Vector3.MoveTowards(transform.position, mergeTargetPos, Time.deltaTime * mergeMoveSpeed);
            // Comparing squared distance with 0.01 means the merge completes within 0.1 units of
            // the snake's position; it then clears the call-in flags before AddNode.
            if ((transform.position - mergeTargetPos).sqrMagnitude <= 0.01f)
            {
                isMerging = false;
                isCallingIn = false;
                snake.AddNode(this);
                Flash();
            }
        }

        if (isTrackingPlayer)
        {
            // LookRotation uses the direction from the player to the container as the up axis, so
            // the container's local up points away from the player; trackMult scales the lerp rate
            // of 8 per second.
            container.rotation = Quaternion.Lerp(container.rotation, Quaternion.LookRotation(Vector3.forward, (container.position - Player.Instance.transform.position).normalized), Time.deltaTime * 8 * trackMult);
        }
    }

    public void ReorderPieces()
    {
        if (prevNode == null)
        {
            return;
        }

        // Waterfall order places each node behind its predecessor, e.g. prevNode body order 10
        // gives wings 9 and body 8. The other branch puts the body one above the predecessor's
        // body (11) and the wings one below the predecessor's wings.
        if (waterfallOrder)
        {
            order = prevNode.bodyPieces[0].sortingOrder - 1;
            foreach (SpriteRenderer sr in wingPieces)
            {
                sr.sortingOrder = order;
            }
            order--;
            foreach (SpriteRenderer sr in bodyPieces)
            {
                sr.sortingOrder = order;
            }
        }
        else
        {
            order = prevNode.bodyPieces[0].sortingOrder + 1;
            foreach (SpriteRenderer sr in bodyPieces)
            {
                sr.sortingOrder = order;
            }
            order = prevNode.wingPieces[0].sortingOrder - 1;
            foreach (SpriteRenderer sr in wingPieces)
            {
                sr.sortingOrder = order;
            }
        }

        index = prevNode.index + 1;

        if (!isUsingSkill)
        {
            // Offsets idle animations by a quarter cycle per index and wraps above 1, e.g. index 5
            // gives 1.25, which becomes 0.25. Index 4 gives exactly 1 and is left unchanged.
            float normalizedTime = index * 0.25f;
            if (normalizedTime > 1)
            {
                normalizedTime = normalizedTime - Mathf.FloorToInt(normalizedTime);
            }
            anim.Play("Idle", -1, normalizedTime);
        }
    }

    public void Die()
    {
        // A split-off node stops tracking instantly, notifies the snake through SplittedNodeDie
        // and despawns, skipping the normal removal path.
        if (splitted)
        {
            splitted = false;
            StopTrackFire(true);
            snake.SplittedNodeDie(this);
            PoolUtils.Despawn(transform);
            return;
        }

        // Nodes still calling in or merging are despawned directly instead of through
        // snake.RemoveNode.
        if (!isCallingIn && !isMerging)
        {
            snake.RemoveNode(this, true);
        }
        else
        {
            PoolUtils.Despawn(transform);
        }
    }

    public void CallIn()
    {
        StartCoroutine(_CallIn());
    }

    IEnumerator _CallIn()
    {
        enemy.health = enemy.maxHp;
        enemy.gameObject.SetActive(true);
        foreach (GameObject chargeLevel in chargeLevels)
        {
            chargeLevel.SetActive(false);
        }
        // The whole vector is scaled by 0.8, so both the random height and the current x shrink,
        // e.g. x = 5 becomes 4.
        targetCallInPos = new Vector3(transform.position.x, Random.Range(-GameManager.screenHalfHeight, GameManager.screenHalfHeight)) * 0.8f;
        if (psCallInWarning != null)
        {
            psCallInWarning.transform.position = targetCallInPos;
            psCallInWarning.Play();
            // The warning wait happens only when a warning effect is assigned; otherwise the warp
            // starts at once.
            yield return new WaitForSeconds(callInWarningDur);
        }

        fxCallInWarp.SetActive(true);
        // Kills any earlier call-in tween so two moves never compete; Charge starts only when the
        // warp tween completes.
        twnCallIn.KillTween();
        twnCallIn = transform.DOMove(targetCallInPos, callInWarpDur).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            StartCoroutine(Charge());
        });

        if (psCallInArrive != null)
        {
            psCallInArrive.Play();
        }
    }

    IEnumerator Charge()
    {
        fxCallInWarp.SetActive(false);
        // Each charge level stays lit for chargeTimeMult seconds. The level-up sound rises in
        // pitch, e.g. 4 levels play at 0.25, 0.5, 0.75 and 1.
        for (int i = 0; i < chargeLevels.Length; i++)
        {
            chargeLevels[i].SetActive(true);
            if (psChargeLevelUp != null)
            {
                psChargeLevelUp.Play();
            }
            if (asrcChargeLevelUp != null)
            {
                asrcChargeLevelUp.pitch = (i + 1f) / chargeLevels.Length;
                asrcChargeLevelUp.time = 0.0f;
                asrcChargeLevelUp.Play();
            }
            if (psChargeFinish != null && i == (chargeLevels.Length - 1))
            {
                psChargeFinish.Play();
            }
            yield return new WaitForSeconds(chargeTimeMult);
        }
        // Starting the merge hides the enemy object and every charge level.
        isMerging = true;
        enemy.gameObject.SetActive(false);
        foreach (GameObject chargeLevel in chargeLevels)
        {
            chargeLevel.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Pooled nodes are re-enabled, so merge and split flags are reset here.
        isMerging = false;
        splitted = false;
    }

    bool _splitted;
    public bool splitted
    {
        get
        {
            return _splitted;
        }
        set
        {
            _splitted = value;
        }
    }

    public void DelayTrackFire(float delay)
    {
        StartCoroutine(_DelayTrackFire(delay));
    }

    IEnumerator _DelayTrackFire(float delay)
    {
        yield return new WaitForSeconds(delay);
        isTrackingPlayer = true;
        anim.Play("TrackFire");
    }

    public void StopTrackFire(bool instant = false)
    {
        // Does nothing unless tracking. Otherwise it hides the shot warning, resets trackMult, and
        // kills container tweens before snapping or easing back to identity over 0.3 seconds.
        if (!isTrackingPlayer)
        {
            return;
        }
        isTrackingPlayer = false;
        matrixShotWarn.SetActive(false);
        trackMult = 1;
        container.DOKill();
        if (instant)
        {
            container.localRotation = Quaternion.identity;
            return;
        }
        container.DOLocalRotateQuaternion(Quaternion.identity, 0.3f);
    }

    public void OnFinishTrackFire()
    {
        StopTrackFire();
    }

    public void SetTrackMult(float mult)
    {
        trackMult = mult;
    }
}
