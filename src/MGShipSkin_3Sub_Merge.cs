/*
 * In UI mode the intro becomes a merge: two base skins slide in from opposite sides toward local
 * zero while this skin sits at zero scale. When the right-hand skin arrives, both base skins are
 * hidden, the base intro runs again, and this skin pops from 110% back to its captured scale
 * before onFlashEnd is called. Outside UI mode the base intro runs unchanged. OnDisable kills all
 * three tweens and restores the captured scale.
 */
using UnityEngine;
using DG.Tweening;

public class MGShipSkin_3Sub_Merge : MGShipSkin_3Sub
{
	public MGShipSkin baseSkin0;
	public MGShipSkin baseSkin1;

	private Tween twnMerge0;
	private Tween twnMerge1;
	private Tween twnMerge2;

	private bool isPlayingMerge;
	private const float mergeDistance = 170f;
	private const float mergeDuration = 0.5f;

	/// <summary>
	/// Replaced in Awake by the animator's authored scale; the pop tween and OnDisable both return
	/// to it.
	/// </summary>
	private Vector3 oriSkinScale = Vector3.one;

	protected override void Awake()
	{
		base.Awake();

		// Captured before any intro can set the scale to zero.
		oriSkinScale = anim.transform.localScale;
	}

	public override void PlayIntro(bool forced = false, float flashDur = 0f, System.Action onFlashEnd = null)
	{
		if (isUI)
		{
			isPlayingMerge = true;

			// Keeps this skin hidden while the halves converge; only the completion callback shows
			// it again.
			anim.transform.localScale = Vector3.zero;
			base.PlayIntro(true, mergeDuration);

			baseSkin0.gameObject.SetActive(true);
			baseSkin0.PlayIntro(true, mergeDuration);

			// Killing first stops an earlier move tween from fighting the new one when the intro
			// replays.
			MGUtils.KillTween(twnMerge0);
			baseSkin0.transform.SetLocalPositionX(-mergeDistance);
			twnMerge0 = baseSkin0.transform.DOLocalMoveX(0, mergeDuration);

			baseSkin1.gameObject.SetActive(true);
			baseSkin1.PlayIntro(true, mergeDuration);

			MGUtils.KillTween(twnMerge1);
			baseSkin1.transform.SetLocalPositionX(mergeDistance);
			// Only this tween carries the completion callback; both moves share the 0.5 s
			// duration, so they arrive together.
			twnMerge1 = baseSkin1.transform.DOLocalMoveX(0, mergeDuration).OnComplete(() =>
			{
				isPlayingMerge = false;

				baseSkin0.gameObject.SetActive(false);
				baseSkin1.gameObject.SetActive(false);

				// A base call inside a lambda is non-virtual, so the base class intro runs, not
				// this override.
				base.PlayIntro(false, -mergeDuration);

				MGUtils.KillTween(twnMerge2);
				// With an original scale of (1,1,1) the skin jumps to (1.1,1.1,1.1) and shrinks
				// back over 0.25 s.
				anim.transform.localScale = oriSkinScale * 1.1f;
				twnMerge2 = anim.transform.DOScale(oriSkinScale, 0.25f);

				if (onFlashEnd != null)
				{
					onFlashEnd();
				}
			});
		}
		else
		{
			base.PlayIntro(forced, flashDur, onFlashEnd);
		}
	}

	private void Update()
	{
		if (isPlayingMerge)
		{

		}
	}

	private void OnDisable()
	{
		if (isUI)
		{
			// Killing the tweens also discards the pending completion callback of an interrupted
			// merge.
			MGUtils.KillTween(twnMerge0);
			MGUtils.KillTween(twnMerge1);
			MGUtils.KillTween(twnMerge2);

			// Keeps a zero or 110% scale from an interrupted merge from carrying into the next
			// enable.
			anim.transform.localScale = oriSkinScale;
		}
	}
}
