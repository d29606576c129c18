/*
 * Moves a boss along DOTween chains that restart themselves from each OnComplete. After easing
 * into startPoint over speed seconds, it hops between cached waypoints at random, sways left and
 * right around startPoint by coutMove, or, as a miniboss, traces a one-unit square from where it
 * stands. twnMove holds the latest tween started.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BossMove_OLD : MonoBehaviour
{
    public List<Transform> listtranform = new List<Transform>();

    private List<Vector3> listvector = new List<Vector3>();

    public Transform startPoint;

    public float speed;

    public float coutMove;

    private float swingRightX;

    private float swingLeftX;

    public bool miniboss;

    public bool NewBossMove;

    private float after_x;

    private float after_y;

    public int CountPoint;

    public int BeforePoint;

    public int CurrrentPoint;

    private Transform mTransform;

    protected Tween twnMove;

    private void Awake()
    {
        // Waypoint positions are copied once here, so moving the listed transforms later does not
        // change the route.
        CountPoint = listtranform.Count;
        for (var i = 0; i < CountPoint; i++)
            listvector.Add(listtranform[i].position);
        mTransform = transform;
    }

    private void Start()
    {
        // speed is used as a tween duration in seconds, not as a rate; 0 falls back to 3 seconds.
        if (speed == 0f) speed = 3f;
        if (!NewBossMove)
        {
            swingRightX = startPoint.position.x + coutMove;
            swingLeftX = startPoint.position.x - coutMove;
            twnMove = mTransform.DOMove(startPoint.position, speed).SetEase(Ease.OutQuint).OnComplete(Move);
        }
        else
        {
            twnMove = mTransform.DOMove(startPoint.position, speed).SetEase(Ease.OutQuint).OnComplete(NewMove);
        }
    }

    protected void NewMove()
    {
        do
        {
            // Rerolls until the index differs from the last one, so the boss never targets the
            // same waypoint twice in a row.
            CurrrentPoint = Random.Range(0, CountPoint);
        } while (CurrrentPoint == BeforePoint);

        BeforePoint = CurrrentPoint;
        twnMove = mTransform.DOMove(listvector[CurrrentPoint], 2.0f).SetEase(Ease.OutCubic).OnComplete(NewMove);
    }

    protected void Move()
    {
        if (miniboss)
        {
            // The position is read again on every loop, so each square starts where the previous
            // one ended.
            after_x = mTransform.position.x;
            after_y = mTransform.position.y;
            move2_1();
        }
        else
        {
            // Centre to right takes 3 seconds and each edge-to-edge pass takes 6. With coutMove 2,
            // both legs run at 2/3 unit per second.
            twnMove = mTransform.DOMoveX(swingRightX, 3f).SetEase(Ease.Linear).OnComplete(Move2);
        }
    }

    private void Move2()
    {
        twnMove = mTransform.DOMoveX(swingLeftX, 6).SetEase(Ease.Linear).OnComplete(Move3);
    }

    private void Move3()
    {
        twnMove = mTransform.DOMoveX(swingRightX, 6).SetEase(Ease.Linear).OnComplete(Move2);
    }

    private void move2_1()
    {
        twnMove = mTransform.DOMoveX(after_x + 1f, 1.5f).SetEase(Ease.Linear).OnComplete(move2_2);
    }

    private void move2_2()
    {
        twnMove = mTransform.DOMoveY(after_y + 1f, 1.5f).SetEase(Ease.Linear).OnComplete(move2_3);
    }

    private void move2_3()
    {
        twnMove = mTransform.DOMoveX(after_x, 1.5f).SetEase(Ease.Linear).OnComplete(move2_4);
    }

    private void move2_4()
    {
        twnMove = mTransform.DOMoveY(after_y, 1.5f).SetEase(Ease.Linear).OnComplete(Move);
    }
}
