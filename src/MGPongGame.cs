/*
 * Runs one pong round at a time. StartGame puts the shared ball at the origin and launches it at a
 * random angle. It tweens the boss, when one is set, and the player into their rows, and keeps the
 * ball and player colliders off until they are in place. StopGame undoes this and fires
 * onStopGame. isGameStarted makes a repeated StartGame or StopGame a no-op. Awake instantiates the
 * ball prefab only when MGPongBall.instance is null, and both methods reach the ball through that
 * static instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class MGPongGame : MonoBehaviour
{
    public UnityEvent onStopGame;
    public MGBossController_OLD mgbc;
    public float playerOffsetY = 5f;
    public ParticleSystem psStartGame;
    public ParticleSystem psScore;
    public Animator gameFieldAnim;
    public GameObject prefabBall;

    /// <summary>
    /// Set in Awake, so it holds whichever MGPongGame woke last.
    /// </summary>
    public static MGPongGame instance;
    public bool isGameStarted;

    /// <summary>
    /// Half-width in degrees of the launch cone: the raw angle is drawn from -30 to 30 and then
    /// converted by FullAngleTo360.
    /// </summary>
    float startAngleOffset = 30f;
    /// <summary>
    /// Seconds before the ball moves; the boss and player move-in tweens each take half of it, 1
    /// second with the default of 2.
    /// </summary>
    public float startDelay = 2f;

    /// <summary>
    /// Kept so a new tween on the same target can kill the previous one first instead of both
    /// writing to it.
    /// </summary>
    Tween twnScaleEnemy;
    Tween twnStartPosEnemy;
    Tween twnStartPosPlayer;

    void Awake()
    {
        instance = this;

        if (MGPongBall.instance == null)
        {
            GameObject ball = Instantiate(prefabBall);
            MGAttachExistance attach = gameObject.AddComponent<MGAttachExistance>();
            attach.target = ball;
            attach.enable = false;
        }
    }

    public void StartGame()
    {
        // A second StartGame during a round would otherwise relaunch the ball and restart every
        // tween.
        if (isGameStarted)
        {
            return;
        }

        isGameStarted = true;

        if (mgbc != null)
        {
            mgbc.anim.SetBool("isPlayingPong", true);
        }

        MGPongBall.instance.transform.position = Vector3.zero;
        float angle = MGUtils.FullAngleTo360(Random.Range(-startAngleOffset, startAngleOffset));
        MGPongBall.instance.gameObject.SetActive(true);
        MGPongBall.instance.StartMoving(angle, startDelay);
        if (mgbc != null && mgbc.MGBossMove_OLDPong != null)
        {
            MGUtils.KillTween(twnStartPosEnemy);
            // The boss slides to x 0 at its own bossOffsetY while the player slides to
            // -playerOffsetY, so they face each other across the origin.
            twnStartPosEnemy = mgbc.transform.DOMove(new Vector3(0f, mgbc.MGBossMove_OLDPong.bossOffsetY), startDelay * 0.5f);
            if (mgbc.pongScaleT != null)
            {
                // Kills a scale-back tween started by StopGame that may still be running.
                if (twnScaleEnemy != null && twnScaleEnemy.IsActive())
                {
                    twnScaleEnemy.Kill();
                }
                twnScaleEnemy = mgbc.pongScaleT.DOScale(mgbc.pongScale, 0.5f);
            }
            mgbc.MGBossMove_OLDPong.Play();
            mgbc.EngageShield(true);
        }
        // The player collider is off for the move tween (startDelay/2) and then for
        // DelayEnablePlayerCol's further startDelay/2. With startDelay 2 it comes back about 2
        // seconds after StartGame, matching the ball.
        PlayerController.Instance.GetComponent<Collider2D>().enabled = false;
        MGUtils.KillTween(twnStartPosPlayer);
        twnStartPosPlayer = PlayerController.Instance.transform.DOMove(new Vector3(0f, -playerOffsetY), startDelay *0.5f).OnComplete(() =>
        {
            StartCoroutine(DelayEnablePlayerCol());
        });

        if (psStartGame != null)
        {
            psStartGame.Play(true);
        }
        if (gameFieldAnim != null)
        {
            gameFieldAnim.Play("Show");
        }

        // The ball collider stays off for the whole startDelay, while the ball waits out the same
        // delay in StartMoving.
        MGPongBall.instance.col.enabled = false;
        StartCoroutine(DelayEnableBallCol());
    }

    IEnumerator DelayEnablePlayerCol()
    {
        yield return new WaitForSeconds(startDelay * 0.5f);
        PlayerController.Instance.GetComponent<Collider2D>().enabled = true;
    }

    IEnumerator DelayEnableBallCol()
    {
        yield return new WaitForSeconds(startDelay);
        MGPongBall.instance.col.enabled = true;
    }

    public void StopGame()
    {
        // Without a running round there is nothing to undo, so onStopGame fires once per round.
        if (!isGameStarted)
        {
            return;
        }

        isGameStarted = false;

        if (onStopGame != null)
        {
            onStopGame.Invoke();
        }

        if (mgbc != null && mgbc.MGBossMove_OLDPong != null)
        {
            mgbc.MGBossMove_OLDPong.Stop();
            mgbc.EngageShield(false);
            if (mgbc.pongScaleT != null)
            {
                if (twnScaleEnemy != null && twnScaleEnemy.IsActive())
                {
                    twnScaleEnemy.Kill();
                }
                // Scales the boss back to 1 with an elastic ease, undoing the pongScale set in
                // StartGame.
                twnScaleEnemy = mgbc.pongScaleT.DOScale(1f, 0.5f).SetEase(Ease.OutElastic);
            }
        }
        // The ball is stopped and hidden; the next StartGame repositions and reactivates it.
        MGPongBall.instance.StopMoving();
        MGPongBall.instance.gameObject.SetActive(false);

        if (mgbc != null)
        {
            mgbc.anim.SetBool("isPlayingPong", false);
        }

        if (psScore != null)
        {
            psScore.Play(true);
        }
        if (gameFieldAnim != null)
        {
            gameFieldAnim.Play("Hide");
        }
    }

    void Update()
    {
    }
}
