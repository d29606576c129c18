/*
 * Animates a LineRenderer's width multiplier toward a target and fires onComplete; Restore cancels
 * the tween and snaps back to `from`.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/*
 *	Smoothly tweens line width.
*/

public class MGTweenLineWidth : MonoBehaviour
{
	public LineRenderer lr;
	public float duration = 0.2f;
	public float to;
	public float from = 1;
	public UnityEvent onComplete;

	private Tween twn;

	public void Play()
	{
		MGUtils.KillTween(twn);

		// Starts from the current multiplier, not `from`.
		twn = DOTween.To(() => lr.widthMultiplier, x => lr.widthMultiplier = x, to, duration)
			.OnComplete(() => 
			{
				if (onComplete != null)
					onComplete.Invoke();
			});
	}

	public void Restore()
	{
		MGUtils.KillTween(twn);
		lr.widthMultiplier = from;
	}
}
