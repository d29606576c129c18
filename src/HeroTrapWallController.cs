/*
 * Slides the wall group to world y 0 over 2 seconds each time it is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class HeroTrapWallController : MonoBehaviour
{
    Transform mTrans;

    int state;

    private void Awake()
    {
        mTrans = gameObject.transform;
    }

    private void OnEnable()
    {
        mTrans.DOMoveY(0, 2f);
    }

    private void Update()
    {
    }
}
