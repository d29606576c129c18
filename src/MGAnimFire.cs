/*
 * Plays a firing recoil. Each play checks that the target, the component and the game state allow
 * it. It then restarts the fire animation state on the Animator and the simple anim group, tweens
 * the target, and optionally a second transform, between two local positions, and reports the shot
 * to the owner. When the main tween completes while loop or _loops is set and isPlaying is still
 * true, it plays again, so duration times shotDelayMult sets the fire interval. Stop clears
 * isPlaying, which ends that repeat.
 */
using UnityEngine;
using DG.Tweening;

public class MGAnimFire : MGAnimBase {
	[Header("ANIMATOR")]
	public Animator anim;
	public MGSimpleAnimGroup animGroup;
	[Tooltip("Remember to edit this to match your anim id. Example: P0_S1")]
	public string animId;

	[Header("TWEEN")]
	public Vector3 from;
	public Vector3 to;
	public Transform targetSub;
	public Vector3 fromSub;
	public Vector3 toSub;
	public UbhBaseShot_OLD shot;
	public string shotPath;
	private Tweener twn;
	private Tweener twnSub;
	public bool isPlaying;
	public string animOutPostfix = "_Out";
	public string animFirePostfix = "_Fire";
	public float duration = 1f;
	public float shotDelayMult = 1f;

	protected override void _Play() {
		// This gate applies only when both the target object and the owner's owner exist; if
		// either is missing, play goes on past it.
		if(target.gameObject != null && owner.owner != null) {
			if(!target.gameObject.activeInHierarchy || !enabled || GameManager.state != GameManager.State.Playing || owner.owner.isJumping) return;
		}

		// A directly assigned shot must be active; without one, a non-empty shotPath is looked up
		// through the owner, and play is skipped if that shot is inactive.
		if(shot != null) {
			if(!shot.gameObject.activeInHierarchy) return;
		}
		else if(!string.IsNullOrEmpty(shotPath) && !owner.GetShot(shotPath).gameObject.activeInHierarchy) return;

		base._Play();

		// Stop(true) kills any tweens still running from an earlier play before Recoil starts
		// fresh ones.
		Stop(true);

		isPlaying = true;

		Recoil();

		if(shot != null) owner.OnFireShot(shot);
		else if(!string.IsNullOrEmpty(shotPath)) owner.OnFirePath(shotPath);
	}

	public void Recoil() {
		if(anim != null) {
			if(!string.IsNullOrEmpty(animId))
				anim.Play(animId + animFirePostfix, 0, 0);
		}

		if(animGroup != null)
			animGroup.Play(animId + animFirePostfix);

		// Position tweens run only when the two ends differ, and the sub-target tween depends on
		// that same check.
		if(to != from) {
			target.localPosition = from;
			if(twn != null && twn.IsPlaying()) twn.Kill();
			
			twn = DOTween.To(
				() => target.localPosition,
				x => target.localPosition = x,
				to,
				duration*shotDelayMult).OnComplete(OnCompleteTween);

			if(targetSub != null) {
				targetSub.localPosition = fromSub;
				if(twnSub != null && twnSub.IsPlaying()) twnSub.Kill();
				
				twnSub = DOTween.To(
				() => targetSub.localPosition,
				x => targetSub.localPosition = x,
				toSub,
				duration*shotDelayMult);
			}
		}
	}

	private void OnCompleteTween() {
		if(loop || _loops != 0) {
			if(isPlaying) _Play();
		}
	}

	public override void Stop(bool kill = false) {
		base.Stop(false);

		// The sub tween is killed only when the main tween was still playing.
		if(kill && twn != null && twn.IsPlaying()) {
			twn.Kill();

			if(twnSub != null)
				if(twnSub.IsPlaying()) twnSub.Kill();
		}

		isPlaying = false;
	}
}
