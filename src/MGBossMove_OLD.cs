/*
 * Moves a boss on top of the base class's waypoint movement: chasing the player with leaps,
 * jumping out and back, and returning to an origin point. StartChasing stops other movement and
 * ramps _chaseSpeed up. Update then turns the boss toward the player, closes in and starts a leap
 * animation when the player is inside a front cone, while Leap and EndLeap run the leap tween and
 * count down leaps. OnCompleteMove takes finished jumps, returns and stopped moves, and either
 * rolls for a jump or holds a pending jump or move. Update calls it every frame while one is
 * pending.
 */
using DG.Tweening;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MGBossMove_OLD : BossMove_OLD
{
    [Header("Move")]
    public bool killAllTweensOnStop = false;

    public bool isChasingPlayer = false;

    [Header("Leap")]
    public float leapMaxAngle = 15f;
    public float leapDetectRange = 5f;
    public float leapDistance = 4f;
    public float leapDuration = .5f;
    public string leapAnimId = "Leap";
    /// <summary>
    /// Leaps allowed per chase; StartChasing reloads the counter from it. With 0 or less the Update
    /// gate still passes, but the first leap drops the counter to -1 and EndLeap then ends the
    /// chase.
    /// </summary>
    public int maxContLeaps = 2;
    public float maxLeapPower = 3;

    [Header("Chase")]
    public float chaseSpeed = 1f;
    /// <summary>
    /// Speed Update actually moves at; it is tweened up from 0 to chaseSpeed and forced back to 0
    /// by StopMoving and StopChasing.
    /// </summary>
    private float _chaseSpeed = 1f;
    public string stopChasingAnimId;
    private float curChaseDuration = -1;
    public bool autoAdjustSpeed = false;
    public float chaseMaxDuration = 0;

    [Header("Jump")]
    public bool onlyJumpDown = true;
    public int minMainToJump = 1;
    public float jumpDuration = 1;
    /// <summary>
    /// Subtracted from the computed distance in ActualJump, so the default -2 lengthens each jump
    /// by 2 units.
    /// </summary>
    public float safeJumpOffsetToEdge = -2;
    private float jumpDistance = 4;

    private Vector3 preJumpPos;
    private Vector3 bottomVector;
    /// <summary>
    /// Seconds ResumeMoving takes to ramp _chaseSpeed up to chaseSpeed.
    /// </summary>
    private float chaseAcceTime = .5f;
    private Tween twnChaseAcce;

    private Coroutine corDelayStopChasing;

    [Header("EXTRA WAYPOINT LIST")]
    public MGWaypointList[] waypointLists;

    [Header("MINIMOVE")]
    public BossMinimove miniMove;

    [Header("RETURN")]
    public Transform oriPoint;
    public Transform[] oriPoints;

    [Header("BOSS OWNER CONTROLLER")]
    public MGBossController_OLD owner;

    public GameObject debugObj;

    private int curContLeaps = 0;
    private bool isLeaping = false;
    /// <summary>
    /// When set, Jump only plays the phase's JumpPre animation and leaves ActualJump to be called
    /// separately.
    /// </summary>
    public bool hasJumpPre = false;
    public void SetLeap(bool allowed)
    {
        // Update checks for leaps only while this is true; it starts false.
        isLeapAllowed = allowed;
    }

    public void SwitchWaypointList(int index)
    {
        // Replaces the inherited waypoint list; an index outside waypointLists throws.
        listtranform = waypointLists[index].waypoints;
    }

    private bool isLeapAllowed;
    public void StartChasing()
    {
        // A second call during a chase does nothing, so the leap count and the stop timer are not
        // reset.
        if (isChasingPlayer) return;
        // false kills running move and jump tweens without running OnCompleteMove, which could
        // otherwise queue or start a jump.
        StopMoving(false);
        isChasingPlayer = true;
        curContLeaps = maxContLeaps;
        // The chase picks up from the standstill StopMoving left to chaseSpeed over chaseAcceTime,
        // and ends by itself after chaseMaxDuration when one is set.
        ResumeMoving();
        if (chaseMaxDuration > 0) corDelayStopChasing = StartCoroutine(DelayStopChasing(chaseMaxDuration));
    }

    bool isJumpQueued;
    bool isMoveQueued;
    IEnumerator DelayStopChasing(float dur)
    {
        yield return new WaitForSeconds(dur);
        StopChasing();
    }

    public void StopChasing()
    {
        if (!isChasingPlayer) return;

        // A leap in progress is not cut short; zeroing the count makes EndLeap call StopChasing
        // again once the leap lands.
        if (isLeaping)
        {
            curContLeaps = 0;
        }
        else
        {
            if (corDelayStopChasing != null) StopCoroutine(corDelayStopChasing);
            if (twnChaseAcce != null && twnChaseAcce.IsActive()) twnChaseAcce.Kill();
            _chaseSpeed = 0f;
            isChasingPlayer = false;

            if (!string.IsNullOrEmpty(stopChasingAnimId))
                owner.anim.Play(stopChasingAnimId, -1, 0);
        }
    }

    private void Update()
    {
        // Retries a pending jump or move every frame until OnCompleteMove clears the flag.
        if (isJumpQueued || isMoveQueued) this.OnCompleteMove();

        if (isChasingPlayer && !isLeaping)
        {
            // The front (down) turns to the ship and the boss closes in at the chase speed.
            Vector3 target = Player.Instance.transform.position;
            transform.rotation = Quaternion.Euler(0, 0, MGUtils.Get2DRotationToward(target, transform.position) + 90);
            transform.position = Vector3.MoveTowards(transform.position, target, _chaseSpeed * Time.deltaTime);
        }

        if (isChasingPlayer && !isLeaping && isLeapAllowed)
        {
            // Distance is compared squared to avoid a square root, and the cone is leapMaxAngle
            // wide in total: with 15, the player must be within 7.5 degrees of the front.
            if (maxContLeaps <= 0 || curContLeaps > 0)
                if ((transform.position - Player.Instance.transform.position).sqrMagnitude <= leapDetectRange * leapDetectRange
                    && MGUtils.GetFrontAngle2D(transform, Player.Instance.transform) <= leapMaxAngle / 2)
                {
                    // PlayAnimLeap sets isLeaping, which halts both the chase movement and this
                    // check until EndLeap clears it.
                    PlayAnimLeap();
                }
        }
    }

    void SetIsLeaping(bool val)
    {
        isLeaping = val;
        // The owner's flag mirrors the leap state.
        owner.isJumping = val;
    }
    public void PlayAnimLeap()
    {
        SetIsLeaping(true);
        owner.anim.Play(leapAnimId, -1, 0);
    }

    public void Leap()
    {
        curContLeaps--;

        isJumpQueued = false;
        if (PlayerController.Instance != null)
        {
            if (seqJump != null && seqJump.IsActive()) seqJump.Kill();
            // The target lies leapDistance along -transform.up, the side Update turns toward the
            // player.
            Vector3 wpos = transform.position - transform.up * leapDistance;
            float heightOffset = transform.position.y - wpos.y;
            // Height offsets strictly between -1 and 1 are pushed out to a magnitude of 1, keeping
            // their sign; an offset of exactly 0 is left unchanged. The offset is the leap's arc, up
            // to maxLeapPower either way.
            if (heightOffset < 1 && heightOffset > 0) heightOffset = 1;
            if (heightOffset > -1 && heightOffset < 0) heightOffset = -1;
            // Example: with the boss straight above the player and leapDistance 4 the offset is 4,
            // clamped to maxLeapPower 3; a shallow offset of 0.4 becomes 1.
            seqJump = transform.DOJump(wpos, Mathf.Clamp(heightOffset, -maxLeapPower, maxLeapPower), 1, leapDuration);
        }
    }

    public void EndLeap()
    {
        SetIsLeaping(false);
        // The chase ends once the leap count runs out; otherwise Update may start another leap.
        if (curContLeaps <= 0) StopChasing();
    }

    protected void OnEnable()
    {
    }

    public void ForceJump()
    {
        // Skips the jump roll and the clip and shot gate in OnCompleteMove; false keeps StopMoving
        // from calling OnCompleteMove first.
        StopMoving(false);
        Jump();
    }


    public void OnCompleteMove()
    {
        try
        {
            // Phases with no entry in jumpRate never roll a jump: with 2 entries, phase 2 gets a
            // chance of 0.
            float jumpChance = owner.jumpRate.Length >= owner.currentPhase + 1 ? owner.jumpRate[owner.currentPhase] : 0;

            if (!isMoveQueued)
            {
                // A roll needs the owner's local z rotation to be within 30 degrees of upright
                // either way; DeltaAngle maps 350 to -10, which passes. Random.value lies in 0..1,
                // so a rate of 0.25 succeeds about a quarter of the time.
                if (isJumpQueued || ((PlayerController.Instance != null
                                   && Mathf.Abs(Mathf.DeltaAngle(0, owner.transform.localRotation.eulerAngles.z)) < 30
                                   && (jumpChance >= UnityEngine.Random.value))))
                {
                    // The jump waits while the current clip name lacks "_S0" or fewer than
                    // minMainToJump main shots have fired. Update keeps calling back until both
                    // conditions hold.
                    if (!owner.currentClipName.Contains("_S0") || owner.mainShotCount < minMainToJump)
                    {
                        isJumpQueued = true;
                    }
                    else
                    {
                        Jump();
                    }
                    // Returning here keeps a queued or started jump from also resuming movement.
                    return;
                }
            }
            
            // A move is held while movement is disabled or a beam is firing, and resumes once
            // neither holds.
            if (!isMoveEnabled || owner.isUsingBeam) isMoveQueued = true;
            else if (isMoveQueued)
            {
                // The flag is cleared first so Update stops calling back. A finished move with
                // nothing queued and movement allowed starts no new move here.
                isMoveQueued = false;
                ResumeMoving();
            }
        }
        catch (Exception ex)
        {
            // Errors here, such as a missing owner, are logged instead of thrown, so Update's
            // per-frame retry keeps running.
            Debug.LogError(ex);
        }
    }

    public void Jump()
    {
        if (hasJumpPre)
        {
            // For phase 2 this plays "P2_JumpPre"; ActualJump is not called on this path.
            owner.anim.Play(string.Concat("P", owner.currentPhase, "_", "JumpPre"), -1, 0);
            return;
        }

        ActualJump();
    }
    public void ActualJump()
    {
        // Cleared even when no PlayerController exists, so a pending jump is dropped in that case.
        isJumpQueued = false;
        if (PlayerController.Instance != null)
        {
            float mag = (Vector3.Cross(transform.up, bottomVector) - transform.position).magnitude;
            // Example: a magnitude of 5 with safeJumpOffsetToEdge -2 gives a jump distance of 7.
            jumpDistance = mag - safeJumpOffsetToEdge;

            if (seqJump != null && seqJump.IsActive()) seqJump.Kill();

            owner.anim.Play(string.Concat("P", owner.currentPhase, "_", "Jump"), -1, 0);

            // The jump goes jumpDistance along the front, or straight down with onlyJumpDown.
            preJumpPos = transform.position;
            // The tween is kept in seqJump so isMoving stays true through the outward leg; EndJump
            // then replaces it with the return leg.
            seqJump = DOTween.Sequence().Append(transform.DOMove(preJumpPos + (onlyJumpDown ? Vector3.down : -transform.up) * jumpDistance, jumpDuration)).OnComplete(EndJump);
        }
    }

    /// <summary>
    /// The return takes jumpDuration again, so a full jump lasts twice jumpDuration before
    /// OnCompleteMove runs.
    /// </summary>
    void EndJump()
    {
        // Landed: back to where the jump started.
        seqJump = DOTween.Sequence().Append(transform.DOMove(preJumpPos, jumpDuration)).OnComplete(OnCompleteJump);
    }

    void OnCompleteJump()
    {
        OnCompleteMove();
    }

    public void ReturnToStart(int oriPointIndex = 0)
    {
        // If a move or jump was running, StopMoving(true) can run OnCompleteMove before the return
        // starts.
        StopMoving(true);
        // Index 0 or an empty oriPoints uses oriPoint; any other index reads oriPoints and throws
        // when out of range.
        _oriPoint = oriPointIndex == 0 || this.oriPoints.Length == 0 ? oriPoint : oriPoints[oriPointIndex];
        CurrrentPoint = 0;
        // speed serves as the duration in seconds for both the rotation and the move.
        transform.DORotateQuaternion(_oriPoint.rotation, speed);
        // Only the move tween is stored, so isMoving reflects the move and not the rotation.
        twnMove = transform.DOMove(_oriPoint.position, speed).SetEase(Ease.OutQuint).OnComplete(OnComplete_ReturnToStart);
    }

    Transform _oriPoint;
    Sequence seqJump;

    public void OnComplete_ReturnToStart()
    {
        OnCompleteMove();
    }

    public void StopMoving(bool complete = true)
    {
        // A chase holds still until ResumeMoving speeds it up again.
        if (twnChaseAcce != null && twnChaseAcce.IsActive()) twnChaseAcce.Kill();
        _chaseSpeed = 0f;
        // Only a running move or jump tween counts here; a chase alone skips the kills and
        // OnCompleteMove.
        if (isMoving)
        {
            if (seqJump != null && seqJump.IsActive()) seqJump.Kill();
            if (twnMove != null && twnMove.IsActive()) twnMove.Kill();
            if (killAllTweensOnStop) DOTween.Kill(this);

            if(complete)
                OnCompleteMove();
        }
    }

    public void ResumeMoving()
    {
        // The chase ramp starts from the current _chaseSpeed, normally 0 after StopMoving; outside
        // a chase, the base class's NewMove or Move is started.
        if (isChasingPlayer) twnChaseAcce = DOTween.To(() => _chaseSpeed, x => _chaseSpeed = x, chaseSpeed, chaseAcceTime);
        else if (NewBossMove) NewMove();
        else Move();
    }

    public bool isMoving
    {
        // Chasing alone does not count, but a leap does, because Leap stores its tween in seqJump.
        get { return (twnMove != null && twnMove.IsActive()) || (seqJump != null && seqJump.IsActive()); }
    }

    public void KeepStraight(bool isOn)
    {
        miniMove.keepStraight = isOn;
    }
    /// <summary>
    /// While false, OnCompleteMove holds each finished move as queued.
    /// </summary>
    bool isMoveEnabled = true;
}
