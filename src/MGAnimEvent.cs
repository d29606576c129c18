/*
 * Turns animation event calls into game actions: each handler takes a string argument, usually a
 * path and options joined by '|', and passes it to the matching shot, animator, audio source,
 * particle system, collider, module, or the owner boss and its mover. Paths become components
 * through per-type caches that call GetObject on their first lookup. Awake runs first; it gives
 * child MGAnimBase and MGAnimGroup components this event as their owner and copies shared
 * references from parentEvent. Start then builds the name-keyed shot tables that OnFire,
 * OnFireGroup, OnStopShot and OnStopFireGroup use. Update moves bossTrackXTarget toward the
 * player's x, or back to 0, for the time set by OnBossTrackX or OnBossTrackXReturn. Many handlers
 * do nothing unless the game is Playing and the owner is not jumping.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class MGAnimEvent : MGBaseAnimEvent {
	public string previewAnim = "P0_S0";

	[Tooltip("If true, this will be treated as a dumb animevent, only used for preview. Skipping Intro and play right into previewAnim.")]
	public bool isPreview;

	/// <summary>
	/// Animator states listed here are skipped for that child by the random and all-children forms
	/// of OnPlayChildrenAnim. The index form plays them anyway. ExcludeChildAnimState fills this
	/// table.
	/// </summary>
	public Dictionary<Animator, List<string>> childAnimDisabledStates = new Dictionary<Animator, List<string>>();

	[Tooltip("Idle (S0) anim times range, if the anim play times is greater than max value, it will change phase")]
	public int[] idleRange = new int[] {1, 2};

	/// <summary>
	/// A value of Vector3.zero means no tracking. Update writes this value to bossTrackXTarget only
	/// when it is non-zero, so the target stays pinned at its last position after a timed track
	/// ends, until ReleaseTrackX clears it.
	/// </summary>
	private Vector3 trackXPos = Vector3.zero;
	public float trackXSpeed = 2f;

	public MGAnimEvent parentEvent;

	public List<MGAnimEvent> childAnimEvents = new List<MGAnimEvent>();
	private List<Animator> rndChildAnim = new List<Animator>();

	public Animator[] childAnims;
	public MGBossController_OLD owner;

	public UbhBaseShot_OLD[] baseShots;
	private Dictionary<string, UbhBaseShot_OLD> dicBaseShots;
	public List<UbhBaseShot_OLD> shakingShots = new List<UbhBaseShot_OLD>();

	public UbhShotCtrl_OLD[] shotCtrls;
	private Dictionary<string, UbhShotCtrl_OLD> dicShotCtrls;

	public float audioFadeOutTime = 0.4f;

	private float currentTime;
	/// <summary>
	/// Update's tracking branch runs only while this is above 0, so both -1 and 0 leave the target
	/// still.
	/// </summary>
	private float trackXDur = -1;

	public List<string> jumpingShotIds;
	/// <summary>
	/// Holds full "path|state" strings that OnPlayAnimator refuses to play. Awake assigns the
	/// parent's list, so parent and children share one list and a disable on any of them applies to
	/// all.
	/// </summary>
	public List<string> disabledPathStates = new List<string>();

	private AudioSource gotASrc;
	private ParticleSystem gotParticleSystem;
	private bool _oneShot;

	public Transform bossTrackXTarget;
	private bool isTrackXReturning;
	private MGSimpleAnimGroup gotSimpleAnimGroup;
	private MGAnimGroup gotAnimGroup;
	private MGAnimBase[] anims;
	private string[] splits;
	private Animator gotAnimator;

	public float[] expTorque = {2, 3};
	public float expForce = 4f;
	public float expGrav = 0.1f;
	public float expShrinkDur = 2f;

	[Tooltip("Set manually.")]
	public MGModuleAim[] allModuleAims;

	public Transform audioContainer;

	/// <summary>
	/// Each cache maps a path to the component found on the first lookup. The stored component may
	/// be null, and a stored null is returned on every later call without a new search.
	/// </summary>
	private Dictionary<string, MGAutoClearEffect> clearEffectCache = new Dictionary<string, MGAutoClearEffect>();
	private Dictionary<string, Animator> animatorCache = new Dictionary<string, Animator>();
	private Dictionary<string, MGSimpleAnimGroup> simpleAnimGroupCache = new Dictionary<string, MGSimpleAnimGroup>();
	private Dictionary<string, UbhBaseShot_OLD> shotCache = new Dictionary<string, UbhBaseShot_OLD>();
	private Dictionary<string, SpriteRenderer> srCache = new Dictionary<string, SpriteRenderer>();
	private Dictionary<string, MGAnimGroup> animGroupCache = new Dictionary<string, MGAnimGroup>();
	private Dictionary<string, MGAnimBase> animCache = new Dictionary<string, MGAnimBase>();
	private Dictionary<string, ParticleSystem> psCache = new Dictionary<string, ParticleSystem>();
	private Dictionary<string, AudioSource> audioCache = new Dictionary<string, AudioSource>();
	private Dictionary<string, Collider2D> colliderCache = new Dictionary<string, Collider2D>();
	private Dictionary<string, MonoBehaviour> scriptCache = new Dictionary<string, MonoBehaviour>();
	private Dictionary<string, MGModuleAim> moduleAimCache = new Dictionary<string, MGModuleAim>();
	private Dictionary<string, MGBaseModule> baseModuleCache = new Dictionary<string, MGBaseModule>();

	/// <summary>
	/// Awake runs before Start, so a child with a parentEvent builds these tables from the parent's
	/// baseShots and shotCtrls arrays. Null shots are skipped, and on a duplicate name only the
	/// first entry is kept.
	/// </summary>
	void Start() {
		dicBaseShots = new Dictionary<string, UbhBaseShot_OLD>();
		foreach (UbhBaseShot_OLD shot in baseShots) {
			if (shot == null) {
                continue;
            }

			if (dicBaseShots.ContainsKey(shot.name)) {
				Debug.LogError("ERROR: Duplicated UbhBaseShot_OLD name: " + shot.name);
				continue;
			}

			dicBaseShots.Add(shot.name, shot);
		}

		dicShotCtrls = new Dictionary<string, UbhShotCtrl_OLD>();
		foreach (UbhShotCtrl_OLD shotCtrl in shotCtrls) {
			if (dicShotCtrls.ContainsKey(shotCtrl.name)) {
				Debug.LogError("ERROR: Duplicated UbhShotCtrl name: " + shotCtrl.name);
				continue;
			}
			
			dicShotCtrls.Add(shotCtrl.name, shotCtrl);
		}
	}

	void Update() {
		// The target keeps the boss target's y and z and takes either the player's world x or x =
		// 0 while returning.
		if (trackXDur > 0) {
			Vector3 target = new Vector3(isTrackXReturning ? 0 : PlayerController.Instance.transform.position.x, bossTrackXTarget.position.y, bossTrackXTarget.position.z);

			if (currentTime <= trackXDur) {
				currentTime += Time.deltaTime;

				// The first tracking frame starts from where the target already is, so the target
				// does not jump.
				if (trackXPos == Vector3.zero) {
					trackXPos = bossTrackXTarget.position;
				}

				// Moves at most trackXSpeed units per second. With a speed of 2 at 60 fps, that is
				// about 0.033 units per frame.
				trackXPos = Vector3.MoveTowards(trackXPos, target, Time.deltaTime * trackXSpeed);
			} else {
				// When the run ends, trackXPos is kept, so the target stays where it stopped. Only
				// a return run also releases it.
				currentTime = 0;
				trackXDur = 0;

				if (isTrackXReturning) {
					ReleaseTrackX();
				}
			}
		}

		if (trackXPos != Vector3.zero) {
			bossTrackXTarget.position = trackXPos;
		}
	}

	public override void OnInvoke (string path_method) {
		base.OnInvoke (path_method);
	}

	/// <summary>
	/// Forwards to a single child event chosen at random from childAnimEvents, which is filled in
	/// Awake from childAnims when the list is left empty.
	/// </summary>
	public void OnRndChildInvoke(string path_method) {
		if (childAnimEvents.Count > 0) {
			childAnimEvents.GetRandomElement().OnInvoke(path_method);
		}
	}

	public void OnPlayChildrenAnim(string idOpt) {
		// This test comes first because "state|rnd" also contains '|'. For example, "Attack|rnd"
		// plays Attack from the start on one random child that is active and does not exclude it.
		if (idOpt.Contains("|rnd")) {
			idOpt = idOpt.Split('|')[0];

			rndChildAnim.Clear();

			foreach (Animator anim in childAnims) {
				if (anim.gameObject.activeInHierarchy) {
					if (childAnimDisabledStates.ContainsKey(anim) && childAnimDisabledStates[anim].Contains(idOpt)) {
						continue;
					}

					rndChildAnim.Add(anim);
				}
			}

			// If every child is inactive or excludes the state, no child plays it.
			if (rndChildAnim.Count > 0) {
				rndChildAnim.GetRandomElement().Play(idOpt, -1, 0f);
			}
		} else if (idOpt.Contains("|")) {
			_splits = idOpt.Split('|');

			idOpt = _splits[0];
			_index = int.Parse(_splits[1]);

			childAnims[_index].Play(idOpt, -1, 0f);
		} else {
			// A plain state id plays on every active child that does not exclude it.
			foreach (Animator anim in childAnims) {
				if (anim.gameObject.activeInHierarchy) {
					if (childAnimDisabledStates.ContainsKey(anim) && childAnimDisabledStates[anim].Contains(idOpt)) {
						continue;
					}

					anim.Play(idOpt, -1, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Takes "path|n". Any n above 0 enables the collider, and 0 or less disables it.
	/// </summary>
	public void OnEnableCollider(string path_isOn) {
		splits = path_isOn.Split('|');
		GetCollider(splits[0]).enabled = int.Parse(splits[1]) > 0;
	}

    public void OnSetDmgTakenMult(float mult)
    {
        owner.SetDmgTakenMult(mult);
    }

	public void OnSetLeap(int isOn) {
		owner.MGBossMove_OLD.SetLeap (isOn > 0);
	}

	public void OnLeap() {
		owner.MGBossMove_OLD.Leap ();
	}

	public void OnFinishLeap() {
		owner.MGBossMove_OLD.EndLeap ();
	}

	public void OnForceJump() {
		owner.MGBossMove_OLD.ForceJump ();
	}

	public void OnFire(string id) {
		// While the owner is jumping, only ids listed in jumpingShotIds may fire. A null
		// jumpingShotIds blocks every shot during a jump. Ids that Start did not register are
		// ignored.
		if (GameManager.state != GameManager.State.Playing || !dicBaseShots.ContainsKey(id) || (owner != null && owner.isJumping && (jumpingShotIds == null || !jumpingShotIds.Contains(id)))) {
			return;
		}

        if (dicBaseShots[id].gameObject != null && dicBaseShots[id].gameObject.activeInHierarchy)
        {
            dicBaseShots [id].Shot();

            // Shots listed in shakingShots also make the owner shake once each time they fire.
            if (shakingShots.Contains (dicBaseShots [id])) {
                owner.ShakeOnce (0.2f, 0f, 0.15f);
            }
        }
	}

	public void OnFireGroup(string id) {
		// This check is stricter than OnFire's: any jump blocks group fire, with no jumpingShotIds
		// exception.
		if (GameManager.state != GameManager.State.Playing || (owner != null && owner.isJumping) || !dicShotCtrls.ContainsKey(id)) {
			return;
		}

        if (dicShotCtrls[id].gameObject.activeInHierarchy) {
            dicShotCtrls [id].StartShotRoutine ();
        }
	}

	public void OnStopFireGroup(string id) {
		dicShotCtrls [id].StopShotRoutine ();
	}

	public void OnShotTypeEnd(string id) {
		// Reads the second character of the current clip name as a phase digit. For example,
		// "P1_S0" gives 1. An event from a clip of an earlier phase than owner.currentPhase is
		// ignored.
		if (owner == null || !owner.actionsEnabled || int.Parse(owner.currentClipName.Substring(1, 1)) < owner.currentPhase)
        {
			return;
		}

		// The count rises even while jumping. The jump check below only skips the switch decision.
		owner.mainShotCount++;

		if (owner.isJumping) {
			return;
		}

		// Idle
		if (GameManager.state == GameManager.State.Playing && owner.listPhaseShots [owner.currentPhase].Count > 1) {
			// Switching happens only when the phase has more than one shot type. With idleRange
			// {1, 2}, the first end switches with probability switchShotChance, the second end
			// always switches, and a phase with no main shots switches at once.
			if (owner.mainShotCount >= idleRange[1] || (owner.mainShotCount >= idleRange [0] && owner.switchShotChance > Random.value) || owner.phaseMainShots [owner.currentPhase].Count == 0) {
				owner.mainShotCount = 0;
				owner.SwitchShotType (-1, "");
				return;
			}
		}

		// Main shot
		if (owner.manualMainShot) {
			// If the owner uses manualMainShot and no switch to idle happened, the "_Pre" variant
			// of shot type 0 is requested.
			owner.SwitchShotType (0, "_Pre");
		}

	}

	public void OnMainShotStart() {
		if (owner == null) {
			return;
		}

		owner.isUsingBeam = false;

		// When the phase has no main shots, the end of the shot type is handled right away so the
		// owner can cycle back. OnShotTypeEnd does not read its id argument.
		if (owner.currentPhase < owner.phaseMainShots.Count && owner.phaseMainShots[owner.currentPhase].Count == 0) {
			OnShotTypeEnd(null);	
		}
	}

	public void OnUseBeam(int isOn) {
		owner.isUsingBeam = isOn > 0;
	}

	public void OnSetRotSpeedMult(float mult) {
	}

	public void OnSetMoveOffsetY(float offsetY) {
	}

	public void OnPlayParticle(string objPath) {
		gotParticleSystem = GetParticleSystem(objPath);
		if (gotParticleSystem != null) {
			gotParticleSystem.Play(true);
		}
	}

	public void OnStopParticle(string objPath) {
		gotParticleSystem = GetParticleSystem(objPath);
		
		if (gotParticleSystem != null) {
			gotParticleSystem.Stop(true);
		}
	}

	public void OnEnableScript(string objPath) {
		GetScript(objPath).enabled = true;
	}

	public void OnDisableScript(string objPath) {
		GetScript(objPath).enabled = false;
	}

	public void OnPlayAudio(string path) {
		_oneShot = false;
		_splits = path.Split('|');
		// "path|true" uses PlayOneShot, which layers the clip over any current playback. A plain
		// path uses Play, which restarts the source. bool.Parse accepts only true or false, in any
		// letter case.
		if (_splits.Length > 1) {
			_oneShot = bool.Parse(_splits[1]);
			path = _splits[0];
		}

		gotASrc = GetAudio (path);
		if (gotASrc != null) {
			if (_oneShot) {
				gotASrc.PlayOneShot(gotASrc.clip);
			} else {
				gotASrc.Play ();
			}
		}
	}

	public void OnStopAudio(string path) {
		gotASrc = GetAudio (path);
		if (gotASrc != null) {
			gotASrc.Stop ();
		}
	}

	public void OnPlayAudioMaxVol(string path) {
		gotASrc = GetAudio (path);
		if (gotASrc != null) {
			// Resets the volume to 1, which undoes the zero volume that OnFadeOutAudio leaves
			// behind.
			gotASrc.volume = 1;
			gotASrc.Play ();
		}
	}

	public void OnFadeOutAudio(string path) {
		gotASrc = GetAudio (path);
		if (gotASrc != null) {
			// Fades the volume linearly to 0 over audioFadeOutTime and does not stop the source,
			// so the volume stays at 0 until something sets it again.
			gotASrc.DOFade(0, audioFadeOutTime).SetEase(Ease.Linear);
		}
	}

	public void OnJump(int isOn) {
		owner.isJumping = isOn > 0;
	}

    public void OnReturnToStart(int oriPointIndex = 0)
    {
		owner.MGBossMove_OLD.ReturnToStart(oriPointIndex);
	}

	public void OnKeepStraight(int isOn) {
		owner.MGBossMove_OLD.KeepStraight (isOn > 0);
	}

	/// <summary>
	/// Tracks the player position x.
	/// </summary>
	/// <param name="duration">Duration in seconds. Set it zero to stay locked on current position.</param>
	public void OnBossTrackX(float duration) {
		// currentTime is not reset here. A call made during a run keeps counting from that run's
		// start against the new duration.
		trackXDur = duration;
	}

	/// <summary>
	/// Return bossTrackXTarget.position.x to center.
	/// </summary>
	/// <param name="duration">Duration in seconds. Set it -1 to stop returning right away.</param>
	public void OnBossTrackXReturn(float duration) {
		// A timed return moves toward x = 0 in Update, and Update calls ReleaseTrackX when the run
		// ends. Any other value snaps local x to 0 at once and releases tracking.
		if (duration > 0) {
			trackXDur = duration;
			isTrackXReturning = true;
		} else {
			bossTrackXTarget.localPosition = new Vector3(0, bossTrackXTarget.localPosition.y, bossTrackXTarget.localPosition.z);
			currentTime = 0;
			trackXDur = 0;
			ReleaseTrackX();
		}
	}

	/// <summary>
	/// Clearing trackXPos to zero stops Update from writing the target position.
	/// </summary>
	private void ReleaseTrackX() {
		trackXPos = Vector3.zero;
		isTrackXReturning = false;
	}

	public void OnFinishJumpPre() {
		owner.MGBossMove_OLD.ActualJump ();
	}

	public void OnSetBoolFalse(string vName) {
		owner.anim.SetBool (vName, false);
	}

	public void OnSetBoolTrue(string vName) {
		owner.anim.SetBool (vName, true);
	}

	public void OnShotSwitchBack() {
		if (owner.asShotSwitchBack != null) {
			owner.asShotSwitchBack.Play ();
		}
	}

	public void OnShotSwitchTo() {
		if (owner.asShotSwitch != null){
			owner.asShotSwitch.Play ();
		}
	}

	public void OnAnimPlay(string path) {
		GetAnim(path).Play ();
	}

	public void OnAnimStop(string path) {
		GetAnim(path).Stop (false);
	}

	public void OnSimpleAnimGroupPlay(string path_clip) {
		if (GameManager.state != GameManager.State.Playing || (owner != null && owner.isJumping)) {
			return;
		}

		// Takes "path|clip". A path that cannot be found is skipped and is not cached, so a later
		// call searches again.
		splits = path_clip.Split('|');
		gotSimpleAnimGroup = GetSimpleAnimGroup(splits[0]);
		if (gotSimpleAnimGroup != null) {
			gotSimpleAnimGroup.Play (splits[1]);
		}
	}

	public void OnAnimGroupPlay(string path) {
		if (GameManager.state != GameManager.State.Playing || (owner != null && owner.isJumping)) {
			return;
		}

		gotAnimGroup = GetAnimGroup (path);
		if (gotAnimGroup != null) {
			gotAnimGroup.Play ();
		}
	}

	public void OnAnimGroupStop(string path) {
		gotAnimGroup = GetAnimGroup (path);
		if (gotAnimGroup != null) {
			gotAnimGroup.Stop ();
		}
	}

	public void OnFirePath(string path) {
		if (GameManager.state != GameManager.State.Playing || (owner != null && owner.isJumping)) {
			return;
		}

		UbhBaseShot_OLD shot = GetShot (path);
        if (shot.gameObject.activeInHierarchy)
        {
            shot.Shot();
        }
	}

	public void OnFireShot(UbhBaseShot_OLD shot) {
		if (GameManager.state != GameManager.State.Playing || (owner != null && owner.isJumping)) {
			return;
		}

        if (shot.gameObject.activeInHierarchy)
        {
            shot.Shot();
        }
	}

	protected override void Awake () {
		base.Awake ();

		// anims is looked up from the children only when it is still empty.
		if (anims == null || anims.Length == 0) {
			anims = GetComponentsInChildren<MGAnimBase> ();
		}
		
		foreach (MGAnimBase anim in anims) {
			anim.owner = this;
		}
		
		foreach (MGAnimGroup animGroup in GetComponentsInChildren<MGAnimGroup>()) {
			animGroup.owner = this;
		}

		// Lists and arrays are assigned by reference, so this child shares the parent's shot sets,
		// disabled states and track target instead of copying them.
		if (parentEvent != null) {
			root = parentEvent.root;
			baseShots = parentEvent.baseShots;
            shotCtrls = parentEvent.shotCtrls;
			shakingShots = parentEvent.shakingShots;
			bossTrackXTarget = parentEvent.bossTrackXTarget;
			disabledPathStates = parentEvent.disabledPathStates;
		}

		// childAnimEvents is built automatically only when it was left empty. It takes the
		// MGAnimEvent from each non-null child animator that has one.
		if (childAnims.Length > 0 && childAnimEvents.Count == 0) {
			MGAnimEvent childEvent;
			foreach (Animator anim in childAnims) {
				if (anim == null) {
					continue;
				}

				childEvent = anim.GetComponent<MGAnimEvent>();
				if (childEvent != null) {
					childAnimEvents.Add(childEvent);
				}
			}
		}
	}

	public void OnPlayAnimatorAttack(string path) {
		if (GameManager.state != GameManager.State.Playing || (owner != null && owner.isJumping)) {
			return;
		}

		GetAnimator(path).Play ("Attack");
	}

	public void OnPlayAnimator(string path_state) {
		// The blocked-state check compares the whole "path|state" string before it is split. The
		// state then plays from time 0 on every layer, and only while the animator is enabled.
		if (GameManager.state != GameManager.State.Playing || (owner != null && owner.isJumping) || disabledPathStates.Contains(path_state)) {
			return;
		}

		splits = path_state.Split('|');
		gotAnimator = GetAnimator(splits[0]);
		if (gotAnimator != null && gotAnimator.enabled) {
			gotAnimator.Play (splits[1], -1, 0f);
		}
	}

	public void OnTriggerAnim(string path_trigger_isOn) {
		splits = path_trigger_isOn.Split('|');
		gotAnimator = GetAnimator(splits[0]);
		if (gotAnimator.enabled) {
			// Takes "path|trigger|bool". true resets the trigger and then sets it again. false
			// only clears a trigger that is still pending.
			if (bool.Parse(splits[2])) {
				gotAnimator.ResetTrigger(splits[1]);
				gotAnimator.SetTrigger(splits[1]);
			} else {
				gotAnimator.ResetTrigger(splits[1]);
			}
		}
	}

	public void OnSetEnableAnimator(string path_enable) {
		splits = path_enable.Split('|');
		// Only the exact lowercase "true" enables the animator. Any other text, including "True",
		// disables it.
		GetAnimator(splits[0]).enabled = splits[1] == "true";
	}

	/// <summary>
	/// Takes the same "path|state" form that OnPlayAnimator checks. Duplicates are not added twice.
	/// </summary>
	public void OnDisableAnimator(string path_state) {
		if (!disabledPathStates.Contains(path_state))
        {
			disabledPathStates.Add(path_state);
		}
	}

	public void OnModuleStartAim(string path) {
		GetModuleAim(path).StartAim();
	}

	public void OnModuleStopAim(string path) {
		GetModuleAim(path).StopAim();
	}

	public void OnClearEffect(string path) {
		GetEffectClear(path).Clear();
	}

	#region Patches

	/// <summary>
	/// Registers a state for a child animator in childAnimDisabledStates. Missing lists are
	/// created, and ids already present are not added again.
	/// </summary>
	public void ExcludeChildAnimState(Animator anim, string id) {
		if (!childAnimDisabledStates.ContainsKey(anim)) {
			childAnimDisabledStates[anim] = new List<string>();
		}

		if (!childAnimDisabledStates[anim].Contains(id)) {
			childAnimDisabledStates[anim].Add(id);
		}
	}

	#endregion

	public void OnBlowAway(string path_dir) {
		_splits = path_dir.Split('|');
		Vector2 force = Vector2.zero;
		// Takes "path" or "path|x|y". The optional x and y add a fixed offset to the random launch
		// direction.
		if (_splits.Length > 1) {
			force = new Vector2(float.Parse(_splits[1]), float.Parse(_splits[2]));
		}

		GameObject piece = GetObject(_splits[0], null);
		// Detaches the piece from its parent so it moves freely in the world.
		piece.transform.parent = null;
		Rigidbody2D rb = piece.GetOrAddComponent<Rigidbody2D>(false);
		rb.gravityScale = expGrav;
		// The base direction gets an x from MGUtils.GetRandomPosOrNeg and a y between 0.5 and 1,
		// both shifted by the offset. The push is expForce times a random factor between 0.7 and
		// 1.
		Vector3 dir = new Vector3(MGUtils.GetRandomPosOrNeg(0.5f, 1f) + force.x, UnityEngine.Random.Range(0.5f, 1f) + force.y);
		rb.AddForce(dir * expForce * UnityEngine.Random.Range(0.7f, 1f), ForceMode2D.Impulse);
		// The torque direction is chosen by chance. With expTorque {2, 3}, the spin is between 2
		// and 3 in one direction or between -2 and -3 in the other.
		rb.AddTorque(UnityEngine.Random.value > 0.5f ? UnityEngine.Random.Range(expTorque[0], expTorque[1]) : UnityEngine.Random.Range(-expTorque[0], -expTorque[1]), ForceMode2D.Impulse);
		// Scales to a uniform size of 0.001 times the current x scale over expShrinkDur, so
		// non-uniform pieces become uniform as they shrink.
		DOTween.To(()=>piece.transform.localScale, x=> piece.transform.localScale = x, (Vector3.one * piece.transform.localScale.x) * 0.001f, expShrinkDur).SetEase(Ease.InQuad);
	}

	public void OnUnhideModule(string path) {
		GetBaseModule(path).Unhide();
	}

	public void OnHideModule(string path) {
		GetBaseModule(path).Hide();
	}

	public void OnSwitchWaypointList(int index) {
		owner.MGBossMove_OLD.SwitchWaypointList(index);
	}

	public void OnRandomizeVar(int max) {
		// The integer form of Random.Range leaves out its maximum, so max + 1 makes max possible.
		// For example, max 2 gives 0, 1 or 2.
		owner.anim.SetInteger("rndVar", UnityEngine.Random.Range(0, max + 1));
	}

	public void OnSetAllTrackMult(float mult) {
		foreach (MGModuleAim module in allModuleAims) {
			if (module != null) {
				module.trackSpeedMult = mult;
			}
		}
	}

	public void OnStartAllAim() {
		foreach (MGModuleAim module in allModuleAims) {
			if (module != null) {
				module.StartAim();
			}
		}
	}

	public void OnStopAllAim() {
		foreach (MGModuleAim module in allModuleAims) {
			if (module != null) {
				module.StopAim();
			}
		}
	}

	public void OnSetLayer(string path_layer) {
		splits = path_layer.Split('|');
		GetSR(splits[0]).sortingOrder = int.Parse(splits[1]);
	}

	public void OnStopMoving() {
		owner.MGBossMove_OLD.StopMoving(true);
	}

	public void OnChasePlayer(int isOn) {
		if (isOn > 0) {
			owner.MGBossMove_OLD.StartChasing();
		} else {
			owner.MGBossMove_OLD.StopChasing();
		}
	}

	public void OnSetChaseSpeed(float spd) {
		owner.MGBossMove_OLD.chaseSpeed = spd;
	}

	public void OnDisableMiniMove() {
		owner.MGBossMove_OLD.miniMove.enabled = false;
	}

	public void OnShakeScreen() {
	}

	public void OnForceKill() {
		owner.hasDieAnim = false;
		owner.isPlayingDieAnim = false;
		owner.hp = 0;
	}

	void OnEnable() {
		if (isPreview) {
			GetComponent<Animator>().Play(previewAnim);
		}
	}

	public void OnEngageShield(int engaged) {
		owner.EngageShield(engaged > 0);
	}

	public void OnHideModuleHitBox(string path) {
		GetBaseModule(path).ShowHitBox(false);
	}

	public void OnShowModuleHitBox(string path) {
		GetBaseModule(path).ShowHitBox(true);
	}

	public void OnStopShot(string shotId) {
		if (!dicBaseShots.ContainsKey(shotId)) {
			return;
		}

		dicBaseShots[shotId].StopAllCoroutines();
	}

	public void OnActivatePlayerWeapon(int isOn) {
	}

	public void OnMiniShakeScreen(float duration = 0.1f) {
	}

	public void OnUsePvpSkill() {
		owner.UsePvpSkill();
	}

	/// <summary>
	/// These getters cache whatever GetComponent returns for a path. The simple anim group, anim
	/// group, particle, audio and collider getters return null without caching when the object is
	/// not found, so those paths are searched again on later calls.
	/// </summary>
	protected MGAutoClearEffect GetEffectClear(string path) {
		if (!clearEffectCache.ContainsKey(path)) {
			clearEffectCache.Add(path, GetObject(path, null).GetComponent<MGAutoClearEffect>());
		}
		
		return clearEffectCache[path];
	}

	protected Animator GetAnimator(string path) {
		if (!animatorCache.ContainsKey(path)) {
			animatorCache.Add(path, GetObject(path, null).GetComponent<Animator>());
		}

		return animatorCache[path];
	}

	protected MGSimpleAnimGroup GetSimpleAnimGroup(string path) {
		if (!simpleAnimGroupCache.ContainsKey(path)) {
			gotObject = GetObject(path, null);
			if (gotObject != null) {
				simpleAnimGroupCache.Add(path, gotObject.GetComponent<MGSimpleAnimGroup>());
			} else {
				return null;
			}
		}
		
		return simpleAnimGroupCache[path];
	}

	public UbhBaseShot_OLD GetShot(string path) {
		if (!shotCache.ContainsKey(path)) {
			shotCache.Add(path, GetObject(path, null).GetComponent<UbhBaseShot_OLD>());
		}
		
		return shotCache[path];
	}

	public SpriteRenderer GetSR(string path) {
		if (!srCache.ContainsKey(path)) {
			srCache.Add(path, GetObject(path, null).GetComponent<SpriteRenderer>());
		}
		
		return srCache[path];
	}

	private MGAnimGroup GetAnimGroup(string path) {
		if (!animGroupCache.ContainsKey(path)) {
			gotObject = GetObject(path, null);
			if (gotObject != null) {
				animGroupCache.Add(path, gotObject.GetComponent<MGAnimGroup>());
				return animGroupCache[path];
			}

			return null;
		}
		
		return animGroupCache[path];
	}
	
	private MGAnimBase GetAnim(string path) {
		if (!animCache.ContainsKey(path)) {
			animCache.Add(path, GetObject(path, null).GetComponent<MGAnimBase>());
		}
		
		return animCache[path];
	}

	private ParticleSystem GetParticleSystem(string path) {
		if (!psCache.ContainsKey(path)) {
			GameObject gameObj = GetObject(path, null);
			if (gameObj != null) {
				psCache.Add(path, gameObj.GetComponent<ParticleSystem>());
				return psCache[path];
			}

			return null;
		}
		
		return psCache[path];
	}

	private AudioSource GetAudio(string path) {
		if (!audioCache.ContainsKey(path)) {
            // The existence check searches under audioContainer.
            if (GetObject(path, audioContainer) != null) {
                audioCache.Add(path, GetObject(path, null).GetComponent<AudioSource>());
                return audioCache[path];
            }

			return null;
		}
		
		return audioCache[path];
	}

	private Collider2D GetCollider(string path) {
		if (!colliderCache.ContainsKey(path)) {
			if (GetObject(path, null) != null) {
				colliderCache.Add(path, GetObject(path, null).GetComponent<Collider2D>());
				return colliderCache[path];
			}

			return null;
		}
		
		return colliderCache[path];
	}

	private MonoBehaviour GetScript(string path) {
		if (!scriptCache.ContainsKey(path)) {
			scriptCache.Add(path, GetObject(path, null).GetComponent<MonoBehaviour>());
		}
		
		return scriptCache[path];
	}

	private MGModuleAim GetModuleAim(string path) {
		if (!moduleAimCache.ContainsKey(path)) {
			moduleAimCache.Add(path, GetObject(path, null).GetComponent<MGModuleAim>());
		}

		return moduleAimCache[path];
	}

	private MGBaseModule GetBaseModule(string path) {
		// Looks up the object on every call and caches only the component.
		gotObject = GetObject(path, null);
		if (gotObject != null) {
			if (!baseModuleCache.ContainsKey(path)) {
				baseModuleCache.Add(path, gotObject.GetComponent<MGBaseModule>());
			}

			return baseModuleCache[path];
		}

		return null;
	}

	/// <summary>
	/// Available from the component's context menu. It also reaches inactive children, because true
	/// is passed to GetComponentsInChildren.
	/// </summary>
	[ContextMenu("Align HP Bars")]
	public void AlignHPBars() {
		foreach (MGKeepRotation mgRotation in GetComponentsInChildren<MGKeepRotation>(true)) {
			mgRotation.Align();
			mgRotation.Scale();
		}
	}
}

/// <summary>
/// Pairs an animator with a state name. It is marked serializable so the pair can be edited in the
/// inspector.
/// </summary>
[System.Serializable]
public class MGAnimStatePair {
	public Animator anim;
	public string state;
}
