/*
 * Runs one pooled mine. After a randomized intro it drifts toward its target, which is the player
 * by default, within attractRange, and it tethers faster with a drawn line within tetherRange. On
 * contact it triggers, then explodes after explosionDelay and despawns. Otherwise it expires after
 * lifeTime, shrinks away and despawns. Each mine registers with MGAttractMine_Manager, which pulls
 * mines together and merges them; merged levels enlarge the mine and raise the player bullet
 * controller's damage, and particle colors show its current state.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MGAttractMine : MonoBehaviour {
	public AudioClip acSpawn;
	public AudioClip acMerge;
	public AudioClip acTrigger;
	public Transform spriteContainer;
	public Transform scaleContainer;
	public AudioClip acExplosion;
	public BulletController playerBC;
	float baseBcDmg;
	float baseBcStunDur;
	public GameObject colExplosion;
	public ParticleSystem psExplosion;
	public Transform target;
	public LineRenderer tetherLine;
	public ParticleSystem psCore;
	public ParticleSystem psGlow;
	ParticleSystem.MainModule psCore_main;
	ParticleSystem.MainModule psGlow_main;
	public ParticleSystem psTrigger;
	public bool targetPlayer = true;
	public float lifeTime = 10f;
	public float bcDmgLevelBonus = 1f;
	public float disableDelay = 2f;
	public float attractSpeed = 1f;
	public float tetherSpeed = 2f;
	public float attractRange = 4f;
	public float tetherRange = 2f;
	public float contactRange = 0.4f;
	public Color cNormal = Color.blue;
	public Color cFollow = Color.yellow;
	public Color cTether = Color.red;
	public Color cTriggered = Color.white;
	[HideInInspector]
	public Vector3 newPos;
	[HideInInspector]
	public float born;
	Tween twnScaleFade;
	float dist;
	bool addedToAliveMines;
	bool isIntro = true;
	float introTime = 1f;
	[HideInInspector]
	public bool triggered;
	[HideInInspector]
	public bool exploded;
	[HideInInspector]
	public bool expired;
	public float textureLengthScale = 2f;
	public float linkAnimSpeed = 2f;
	public float explosionDelay = 1f;

	public int level = 1;
	public float levelRate = 0.5f;
	public float levelRateSprite = 0.2f;

	void Awake() {
		// Awake runs once per object, so born keeps the first spawn's time across reuse; the
		// manager compares it to choose which mine absorbs another.
		born = Time.realtimeSinceStartup;
		name = "AttractMine "+born;

		if(playerBC != null) {
			// baseBcDmg captures the starting damage before ApplyLevel rewrites playerBC.dmg.
			baseBcDmg = playerBC.dmg;
		}
	}
	
	void Start() {
		Init();
	}

	public void Init() {
		
	}

	/// <summary>
	/// Each enable resets level and state flags, because despawned mines come back through here.
	/// </summary>
	void OnEnable() {
		level = 1;
		isIntro = true;
		// The flag stops a reused mine from being added to the manager's list a second time.
		if(!addedToAliveMines) {
			MGAttractMine_Manager.instance.aliveAtoms.Add(this);
			addedToAliveMines = true;
		}
		// MainModule is a struct handle onto the live system, so setting startColor on the cached
		// copy still changes the particles.
		if(psCore != null) psCore_main = psCore.main;
		if(psGlow != null) psGlow_main = psGlow.main;

		if(targetPlayer) target = PlayerController.Instance.transform;

		exploded = false;
		expired = false;
		triggered = false;

		if(colExplosion != null)
			colExplosion.SetActive(false);

		if(psCore != null) {
			psCore_main.startColor = cNormal;
			psCore.Play(true);
		}

		if(psGlow != null) {
			psGlow_main.startColor = cNormal;
			psGlow.Play(true);
		}

		if(tetherLine != null)
			tetherLine.enabled = false;

		StartCoroutine(DelayExpire());

		if(spriteContainer != null) {
			if(twnScaleFade != null && twnScaleFade.IsActive()) twnScaleFade.Kill();
			// The sprite starts at a tenth of its size and grows when PlayIntro applies the level.
			spriteContainer.localScale = Vector3.one*0.1f;
		}

		scaleContainer.localScale = Vector3.one;
		StartCoroutine(PlayIntro());
	}

	public IEnumerator PlayIntro() {
		// With introTime 1 the mine appears after a random 0.5 to 1.5 seconds, which staggers
		// mines spawned together.
		yield return new WaitForSeconds(introTime*Random.Range(0.5f, 1.5f));
		spriteContainer.gameObject.SetActive(true);
		ApplyLevel(false, 0.5f);
		isIntro = false;
	}

	void Update() {
		// Movement pauses while triggered, exploded, expired, in the intro, or without a target.
		if(!triggered && !exploded && !expired && !isIntro && target != null) {
			dist = (target.position - transform.position).magnitude;
			if(dist <= attractRange) { //player is in range, attract towards the player only
				// Between tetherRange and attractRange the mine follows at attractSpeed with no
				// line; inside tetherRange it moves at tetherSpeed and draws the tether.
				if(dist > tetherRange) {
					transform.position = Vector3.MoveTowards(transform.position, target.position, Time.deltaTime*attractSpeed);
					if(tetherLine != null)
						if(tetherLine.enabled)
							tetherLine.enabled = false;

					if(psCore != null) psCore_main.startColor = cFollow;
					if(psGlow != null) psGlow_main.startColor = cFollow;
				}
				else {
					transform.position = Vector3.MoveTowards(transform.position, target.position, Time.deltaTime*tetherSpeed);
					if(tetherLine != null) {
						tetherLine.enabled = true;
						tetherLine.SetPosition(0, transform.position);
						tetherLine.SetPosition(1, target.position);
						// Texture scale follows distance so the pattern keeps its size: with
						// textureLengthScale 2, a 3 unit gap repeats the texture 1.5 times, and
						// the shrinking offset scrolls it.
						tetherLine.material.mainTextureScale = new Vector2(dist/textureLengthScale, 1f);
						tetherLine.material.mainTextureOffset -= new Vector2(Time.deltaTime*linkAnimSpeed, 0f);
					}

					if(dist <= contactRange) {
						if(psCore != null) psCore_main.startColor = cTriggered;
						if(psGlow != null) psGlow_main.startColor = cTriggered;
						// Triggering waits until any running intro or merge scale tween has
						// finished.
						if(twnScaleFade == null || !twnScaleFade.IsActive())
							Trigger();
					}
					else {
						if(psCore != null) psCore_main.startColor = cTether;
						if(psGlow != null) psGlow_main.startColor = cTether;
					}
				}
			}
			else {
				if(tetherLine != null)
					if(tetherLine.enabled)
						tetherLine.enabled = false;
				if(psCore != null) psCore_main.startColor = cNormal;
				if(psGlow != null) psGlow_main.startColor = cNormal;
			}
		}
	}

	public void Trigger() {
		// Stopping coroutines cancels the lifeTime expiry, so the triggered mine goes on to
		// explode.
		StopAllCoroutines();
		triggered = true;
		if(psTrigger != null)
			psTrigger.Play(true);
		StartCoroutine(DelayExplode());
	}

	IEnumerator DelayExplode() {
		yield return new WaitForSeconds(explosionDelay);
		Explode();
	}

	public void Explode() {
		// Later calls return early, so the explosion plays once per spawn.
		if(exploded) return;
		exploded = true;
		if(spriteContainer != null)
			spriteContainer.gameObject.SetActive(false);
		if(psExplosion != null)
			psExplosion.Play(true);
		if(colExplosion != null)
			colExplosion.SetActive(true);
		if(psCore != null)
			psCore.Stop(true);
		if(tetherLine != null)
			tetherLine.enabled = false;

		// This cancels a pending DelayExplode or DelayExpire before the despawn timer starts.
		StopAllCoroutines();

		StartCoroutine(DelayDisable());
	}

	IEnumerator DelayDisable() {
		// The explosion collider stays active for 0.25 seconds, and despawn follows disableDelay
		// seconds later.
		if(colExplosion != null) {
			yield return new WaitForSeconds(0.25f);
			colExplosion.SetActive(false);
		}
		yield return new WaitForSeconds(disableDelay);

		PoolUtils.Despawn(transform);
	}

	IEnumerator DelayExpire() {
		yield return new WaitForSeconds(lifeTime);
		ActualExpire();
	}

	/// <summary>
	/// Used both when lifeTime runs out and for the absorbed side of a merge; the sprite shrinks to
	/// almost nothing over 0.3 seconds and is then hidden.
	/// </summary>
	public void ActualExpire() {
		expired = true;
		if(psCore != null)
			psCore.Stop(true);
		if(tetherLine != null)
			tetherLine.enabled = false;

		StartCoroutine(DelayDisable());

		if(spriteContainer != null) {
			if(twnScaleFade != null && twnScaleFade.IsActive()) twnScaleFade.Kill();

			twnScaleFade = spriteContainer.DOScale(0.001f, 0.3f).OnComplete(() =>{
				spriteContainer.gameObject.SetActive(false);
			});
		}
	}

	public void Merge(MGAttractMine other) {
		other.ActualExpire();

		// Levels add up: merging a level 2 mine into a level 1 mine gives level 3.
		level += other.level;
		ApplyLevel(false, 0.4f);
	}

	/// <summary>
	/// When instant is true the scale is set directly; otherwise an elastic tween replaces any
	/// running scale tween.
	/// </summary>
	public void ApplyLevel(bool instant = true, float tweenDur = 0.4f) {
		if(spriteContainer != null) {
			// With levelRateSprite 0.2, level 3 gives a sprite scale of 1.4; the container uses
			// levelRate, so 0.5 gives 2.
			float estimatedScale = 1f+(level-1)*levelRateSprite;
			if(instant) {
				spriteContainer.localScale = Vector3.one*estimatedScale;
			}
			else {
				if(twnScaleFade != null && twnScaleFade.IsActive()) twnScaleFade.Kill();
				twnScaleFade = spriteContainer.DOScale(estimatedScale, tweenDur).SetEase(Ease.OutElastic);
			}
		}
		scaleContainer.localScale = Vector3.one*(1f+(level-1)*levelRate);
		
		if(playerBC != null) {
			// Damage scales with level plus a bonus per extra level: base 10 at level 3 with bonus
			// 1 gives 30 + 20 = 50.
			playerBC.dmg = baseBcDmg*level + (level-1)*bcDmgLevelBonus*baseBcDmg;
		}
	}
}
