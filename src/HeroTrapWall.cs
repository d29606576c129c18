/*
 * Opens the trap by sliding its two kill points out to -posX and posX over 2 seconds. If timeHide
 * is nonzero, it then blinks the thunder line on and off, timeHide seconds each way, with no end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HeroTrapWall : MonoBehaviour
{
    public float posX;
    public float timeHide;
    public Transform posDie1, posDie2;
    public GameObject thunderLine;

    WaitForSeconds waitHide;

    private void Start()
    {
        waitHide = new WaitForSeconds(timeHide);

        posDie1.DOLocalMoveX(-posX, 2f);
        posDie2.DOLocalMoveX(posX, 2f).OnComplete(() =>
        {
            if (timeHide != 0)
            {
                StartCoroutine(ShowHide());
            }
        });
    }

    IEnumerator ShowHide()
    {
        thunderLine.SetActive(true);
        yield return waitHide;
        thunderLine.SetActive(false);
        yield return waitHide;

        StartCoroutine(ShowHide());
    }
}
