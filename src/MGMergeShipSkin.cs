/*
 * Plays a merge intro for a merged ship skin shown in UI. The two base skins start 170 units left
 * and right and slide to centre over 0.5 seconds while the merged skin's own intro runs with its
 * animation scaled to zero. When the right-hand slide completes, the base skins are hidden, the
 * merged intro is played again, and the animation pops from 1.1 times its scale back to normal
 * over 0.25 seconds before onFlashEnd is called. Outside UI it plays the base MGShipSkin intro
 * unchanged.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class MGMergeShipSkin : MGShipSkin
{
    public MGShipSkin baseSkin0, baseSkin1;
    Vector3 oriSkinScale = Vector3.one;
    Tween twnMerge0, twnMerge1, twnMerge2;

    bool isPlayingMerge;
    const float mergeDistance = 170;
    const float mergeDuration = 0.5f;

    protected override void Awake ()
    {
	    base.Awake();
        // Read after base.Awake, since the base class supplies anim.
        oriSkinScale = anim.transform.localScale;
    }

    public override void PlayIntro (bool forced = false, float flashDur = 0, Action onFlashEnd = null)
    {
        if (isUI) {
            isPlayingMerge = true;
            // Hidden at zero scale until the base skins meet.
            anim.transform.localScale = Vector3.zero;
            base.PlayIntro(true, mergeDuration);

            // SHIP0///////////////
            baseSkin0.gameObject.SetActive(true);
            baseSkin0.PlayIntro(true, mergeDuration);
            // Killing old tweens first keeps a replay from stacking a second slide.
            MGUtils.KillTween( twnMerge0 );
            baseSkin0.transform.SetLocalPositionX( -mergeDistance );
            twnMerge0 = baseSkin0.transform.DOLocalMoveX(0, mergeDuration);

            // SHIP1////////////
            baseSkin1.gameObject.SetActive(true);
            baseSkin1.PlayIntro(true, mergeDuration);
            MGUtils.KillTween( twnMerge1 );
            baseSkin1.transform.SetLocalPositionX( mergeDistance );
            // Both slides share mergeDuration, so only this one's completion finishes the merge.
            twnMerge1 = baseSkin1.transform.DOLocalMoveX(0, mergeDuration).OnComplete( delegate {
                isPlayingMerge = false;
                baseSkin0.gameObject.SetActive(false);
                baseSkin1.gameObject.SetActive(false);
                base.PlayIntro(false, -0.5f);

                MGUtils.KillTween(twnMerge2);
                anim.transform.localScale = oriSkinScale * 1.1f;
                twnMerge2 = anim.transform.DOScale(oriSkinScale, 0.25f);
                if (onFlashEnd != null) {
                    onFlashEnd();
                }
            });
        } else {
            base.PlayIntro( forced, flashDur, onFlashEnd);
        }
    }

	// Update is called once per frame
	void Update () {
	}

    void OnDisable () {
        if (isUI) {
            MGUtils.KillTween(twnMerge0);
            MGUtils.KillTween(twnMerge1);
            MGUtils.KillTween(twnMerge2);
            // Without this, disabling mid-merge would leave the skin at zero or 1.1 scale.
            anim.transform.localScale = oriSkinScale;
        }
    }
}
