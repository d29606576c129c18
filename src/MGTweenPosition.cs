/*
 * Moves the transform's local position toward `to` after a delay, optionally looping or
 * ping-ponging, and can start itself on enable. PlayForward records the start position, may jump
 * back to it, then a coroutine waits out the delay and builds the tween.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

/*
 *	Tweens this transform's local position from one position to another.
*/

public class MGTweenPosition : MGTweener
{
	public bool playOnAwake;
	public Ease ease = Ease.Linear;
	public int repeats;
	public bool isPingPong;

	public Vector3 from;
	public Vector3 to;
	public float delay;

	private Tweener twn;
	private bool isFromSet;

	public override void PlayForward(bool reset = true)
	{
		// Only the first call captures it, so later resets return to the original spot, not to
		// where the last tween stopped.
		if (!isFromSet)
		{
			from = transform.localPosition;
			isFromSet = true;
		}

		if (twn != null)
			twn.Kill();

		if (reset)
			transform.localPosition = from;

		StartCoroutine(Delay());
	}

	public override void Stop()
	{
		base.Stop();
		
		if (twn != null)
			twn.Kill();
	}

    private IEnumerator Delay()
    {
		yield return new WaitForSeconds(delay);

		if (repeats != 0)
		{
			if (isPingPong)
				twn = DOTween.To(() => transform.localPosition, x => transform.localPosition = x, to, duration).SetLoops(repeats, LoopType.Yoyo).SetEase(ease);
			else
				twn = DOTween.To(() => transform.localPosition, x => transform.localPosition = x, to, duration).SetLoops(repeats, LoopType.Restart).SetEase(ease);
		}
		else
		{
			if (isPingPong)
				twn = DOTween.To(() => transform.localPosition, x => transform.localPosition = x, to, duration).SetLoops(2, LoopType.Yoyo).SetEase(ease);
			else
				twn = DOTween.To(() => transform.localPosition, x => transform.localPosition = x, to, duration).SetEase(ease);
		}
	}
    private void OnEnable()
    {
        if (playOnAwake)
			PlayForward();
    }
}
