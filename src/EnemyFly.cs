/*
 * Moves a flying enemy with DOTween: StartFly stores its settings, places the enemy on the first
 * waypoint and tweens it along the path. When that tween completes, EndMove turns on the
 * configured follow-ups: chasing the player, jumping at the player after a delay, arming a jump
 * for the next hit, or periodic jumps. Each jump lands on the player, eases back to the local
 * position saved when it began, then re-arms the same follow-ups. Stun pauses every tween on the
 * transform and resumes it later. mTransform is cached in Awake, so StartFly must not run before
 * Awake.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyFly : MonoBehaviour
{
    //Fly
    public Vector3[] paths;
    /// <summary>
    /// When set, the path replays 1000 times before its OnComplete, so the follow-up behaviours
    /// wait for every loop.
    /// </summary>
    public bool loopPath;
    /// <summary>
    /// Selects CubicBezier interpolation instead of the default CatmullRom.
    /// </summary>
    public bool isCuver;
    public float durationMove;
    //HitToFly
    public bool hitTofly;
    /// <summary>
    /// Base duration of a jump at the player; Jump scales it by a saved card level and the campaign
    /// difficulty.
    /// </summary>
    public float durationHit;
    //JumToChar
    public bool jumpToChar;
    public float delayJump;
    //MoveToChar
    public bool moveToChar;
    public float durationMoveToChar;

    public bool newType;
    public float delayTimeStart;
    //fly endless
    public float flyEndless;
    public float delayFlyEndless;

    /// <summary>
    /// True while stunned, so a second Stun cannot stack a pause or reset the timer.
    /// </summary>
    bool checkStun;
    /// <summary>
    /// Stays false until the path tween completes, so special bullets cannot stun the enemy while
    /// it is still entering.
    /// </summary>
    bool startCheckStun;
    /// <summary>
    /// Local position captured at the start of each jump; EndJump tweens back to it.
    /// </summary>
    Vector3 localPos;
    Transform mTransform;
    /// <summary>
    /// Armed hit-to-fly trigger: the next bullet hit or TakeDmg consumes it and starts one jump.
    /// </summary>
    bool checkHit;
    private void Awake()
    {
        mTransform = transform;
    }

    public void StartFly(Vector3[] paths, bool loopPath, bool isCuver, float durationMove,  bool hitTofly
        , float durationHit, bool jumpToChar, float delayJump, bool moveToChar, float durationMoveToChar,bool newType ,float delayTimeStart, float flyEndless = 0, float timedelayFlyEndless = 5)
    {
        // Killing tweens and pending Invokes first stops a reused enemy from finishing an old path
        // or firing old jump timers.
        mTransform.DOKill();
        CancelInvoke();
        checkHit = false;
        this.paths = paths;
        this.delayTimeStart = delayTimeStart;
        this.loopPath = loopPath;
        this.isCuver = isCuver;
        this.durationMove = durationMove;
        this.hitTofly = hitTofly;
        this.durationHit = durationHit;
        this.jumpToChar = jumpToChar;
        this.delayJump = delayJump;
        this.moveToChar = moveToChar;
        this.durationMoveToChar = durationMoveToChar;
        this.newType = newType;
        this.flyEndless = flyEndless;
        this.delayFlyEndless = timedelayFlyEndless;
        startCheckStun = false;
        mTransform.position = paths[0];
        Move();
    }

    void Move()
    {
        PathType type = PathType.CatmullRom;
        if (isCuver)
        {
            type = PathType.CubicBezier;
        }

        if (loopPath)
        {
            // Example: with durationMove 4, EndMove runs only after 1000 × 4 = 4000 seconds.
            mTransform.DOPath(paths, durationMove, type, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLoops(1000, LoopType.Restart).OnComplete(EndMove);

        }
        else
        {
            mTransform.DOPath(paths, durationMove, type, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(EndMove);
        }
    }

    void EndMove()
    {
        startCheckStun = true;
        if (moveToChar)
        {
            MoveToChar();
        }
        if (hitTofly)
        {
            checkHit = true;
        }
        if (jumpToChar)
        {
            // If flyEndless is also above zero, two separate jumps get scheduled.
            Invoke("Jump", delayJump);
        }
        if(flyEndless > 0)
        {
            Invoke("Jump", flyEndless + 1f);
        }
    }

    /// <summary>
    /// Each chase tween calls this method again on completion, so the enemy keeps following the
    /// player; without a player it retries every 3 seconds.
    /// </summary>
    void MoveToChar()
    {
        PlayerController player = PlayerController.Instance;
        if (player != null)
        {
            if (newType)
            {
                Vector3 target = player.TransformPref.position;
                // Example: a player at y 4 gives 7, above 6.4, so the target becomes 6.2; a player
                // at y 3 keeps 6.
                target.y += 3;
                if (target.y > 6.4f)
                {
                    target.y = 6.2f;
                }
                target.x += Random.Range(-0.8f, 0.8f);
                // Integer Random.Range(-1, 1) returns -1 or 0, so a durationMoveToChar of 3 gives
                // tweens of 2 or 3 seconds.
                mTransform.DOMove(target, durationMoveToChar + Random.Range(-1, 1), false).SetEase((Ease.InBack)).OnComplete(MoveToChar);
                return;
            }
            mTransform.DOMove(player.TransformPref.position, durationMoveToChar + Random.Range(-1, 1), false).SetEase((Ease.Linear)).OnComplete(MoveToChar);
        }
        else
            Invoke("MoveToChar", 3f);
    }

    /// <summary>
    /// Without a player nothing is tweened, so EndJump never runs and no further jump is re-armed
    /// from here.
    /// </summary>
    void Jump()
    {
        localPos = mTransform.localPosition;
        PlayerController player = PlayerController.Instance;
        if (player != null)
        {
            // Duration equals durationHit × (1 + card/10 − (2·difficulty + 1)/10). Example:
            // durationHit 2, card 0, difficulty 1 gives 2 − 0.6 = 1.4 seconds.
            mTransform.DOJump(player.TransformPref.position, mTransform.position.y+1f, 1, durationHit * PlayerPrefs.GetInt("CardSnowEnemy",0) / 10f + durationHit - (GameManager.difficultLevelCampaign * 2 + 1) / 10f * durationHit, false).SetEase(Ease.InOutQuad).OnComplete(EndJump);
        }
    }
    public void Stun(float delay)
    {
        if(checkStun)
        {
            return;
        }
        // DOPause halts every tween on this transform, whether it is path, chase or jump.
        mTransform.DOPause();
        checkStun = true;
        Invoke(nameof(CancelStun), delay);
    }
    public void CancelStun()
    {
        mTransform.DOPlay();
        checkStun = false;
    }
    /// <summary>
    /// Returns to the pre-jump local position over one second before re-arming.
    /// </summary>
    void EndJump()
    {
        mTransform.DOLocalMove(localPos, 1f).OnComplete(EndMoveLocal);
    }
    
    /// <summary>
    /// Re-arms as EndMove does, but does not restart the chase and spaces periodic jumps by
    /// delayFlyEndless instead of flyEndless + 1.
    /// </summary>
    void EndMoveLocal()
    {
        if (jumpToChar)
        {
            Invoke("Jump", delayJump);
        }
        if (hitTofly)
        {
            checkHit = true;
        }
        if (flyEndless > 0)
        {
            Invoke("Jump", delayFlyEndless);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Only colliders tagged "bull" count as bullet hits.
        if (collider.CompareTag("bull"))
        {
            BulletController bullet = collider.gameObject.GetComponent<BulletController>();
            if (checkHit)
            {   
                Jump();
                checkHit = false;
            }
            // Stun length comes from the skin index: 1 gives 1 second, 2 gives 1.5 seconds,
            // anything else gives 0.5 seconds.
            if(bullet.GetTypeBullet() == 20 && startCheckStun) // bullet special typ 20
            {
                int indexSkin = ItemManager.indexSkinSpaceship7;
                if(indexSkin == 1)
                {
                    Stun(1f);
                    return;
                }
                if(indexSkin == 2)
                {
                    Stun(1.5f);
                    return;
                }
                Stun(0.5f);
            }
        }
    }

    /// <summary>
    /// Triggers the armed hit-to-fly jump the same way a bullet collision does, without the stun
    /// check.
    /// </summary>
    public void TakeDmg()
    {
        if(!checkHit)
        {
            return;
        }
        Jump();
        checkHit = false;
    }
}

/// <summary>
/// Data holder for the same flight settings as EnemyFly, without delayFlyEndless; its StartFly only
/// copies values and moves nothing.
/// </summary>
public class EnemyFlyObject
{
    public Vector3[] paths;
    public bool loopPath;
    public bool isCuver;
    public float durationMove;
    //HitToFly
    public bool hitTofly;
    public float durationHit;
    //JumToChar
    public bool jumpToChar;
    public float delayJump;
    //MoveToChar
    public bool moveToChar;
    public float durationMoveToChar;
    public bool newType;

    public float delayTimeStart;

    public float flyEndless;

    public void StartFly(Vector3[] paths, bool loopPath, bool isCuver, float durationMove, bool hitTofly
        , float durationHit, bool jumpToChar, float delayJump, bool moveToChar, float durationMoveToChar, bool newType, float delayTimeStart, float flyEndless = 0)
    {
        this.paths = paths;
        this.delayTimeStart = delayTimeStart;
        this.loopPath = loopPath;
        this.isCuver = isCuver;
        this.durationMove = durationMove;
        this.hitTofly = hitTofly;
        this.durationHit = durationHit;
        this.jumpToChar = jumpToChar;
        this.delayJump = delayJump;
        this.moveToChar = moveToChar;
        this.durationMoveToChar = durationMoveToChar;
        this.newType = newType;
        this.flyEndless = flyEndless;
    }
}
