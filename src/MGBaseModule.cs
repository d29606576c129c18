/*
 * A boss part that is itself an Enemy, linked into a tree of parent and child modules under a boss
 * controller. Init points each child at this module as its parent and makes the hit flashes
 * transparent. Damage through OnHpChanged is scaled by dmgRecvMult, passed up to the parent and
 * the boss controller, and flashes the part. Death runs through DisableModule, which marks the
 * part dead once and turns off its hitbox and listed objects. It also lights the burning effect,
 * tells the parent, and for a critical part ends the boss phase or destroys the boss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class MGBaseModule : Enemy
{
	[Header("[ BASE MODULE ]")]
	public string moduleId;
	public UnityEvent invokeOnDes;
	public int myPhase = -1;
	public bool onlyDisableOnDead = true;
	public float dmgRecvMult = 1f;
	[Tooltip("Plays on hit, if current dmgRecevMult is greater than 1.")]
	public ParticleSystem psCritDmgImpact;
	public float hpBarEnableDelay;
	public float percToChangePhase;
	public string[] disablePathStateOnDes;
	public MGBaseModule[] pairedModules;
	public float parentHealthShare;

	public bool isDead;

	[Tooltip("If true, when this module is destroyed, parent module will also be destroyed, or change phase if current phase is not final.")]
	public bool isCritical;

	[HideInInspector]
	public bool isDestroyed;
	public MGBaseModule parentModule;
	public MGBaseModule[] childModules;
	public SpriteRenderer hitFlash;
	public SpriteRenderer hitFlash2;
	public Collider2D hitBox;
	public GameObject objDisabled;
	public GameObject prefabBurning;
	public ParticleSystem effectBurning;
	public Transform placeholderBurning;
	public GameObject weapon;
	public int disableShotOnEnable = -1;
	public int enableShotOnDes = -1;
	[Tooltip("If this is greater than -1, it will be included as a main shot of such phase, the less main shots remain, the less chance boss is gonna switch back to main shots")]
	public int phaseMainShot = -1;
	public MGAttachTransform[] phaseDisableAnimOverride;
	public MGBossController_OLD parentBossController;
	public MGTweener[] awakeTweens;

	public bool burnOnDes = true;
	public Color flashColor = Color.red;
	public MonoBehaviour[] disableOnDes;
	public GameObject[] deactivateOnDes;
	public GameObject[] activateOnDes;
	public bool isJumper;
	public bool isShieldGen;
	public int[] disableShotsOnDes;
	public Animator directAnim;
	public int[] disableAnimStateOnDes;
	public bool useDirectDesAnim;
	public string playAnimOnDes;
	public bool autoDesAnim;

	[Tooltip("If true, maxHP won't be affected by DistributeHealth from MGBossController_OLD. Used for world boss.")]
	public bool isMaxHPFixed;

	/// <summary>
	/// Minimum seconds between two hit flashes.
	/// </summary>
	public const float flashGap = 0.1f;
	private static int maxBurnParticles = 50;
	/// <summary>
	/// White at zero alpha, the resting colour of the flash sprites.
	/// </summary>
	public static Color COLOR_FLASH_OFF = new Color(1, 1, 1, 0);

	private float lastFlashTime;
	private Tweener twnFlash;
	private Tweener twnFlash2;
	private MGAttachTransform currentAnimOverride;
	/// <summary>
	/// Fraction of health left, e.g. hp 250 of maxHp 1000 gives 0.25.
	/// </summary>
	internal float hpPercent { get { return hp / maxHp; } }

	/// <summary>
	/// Takes hp from the data and raises maxHp to match if the new hp is higher. maxHp is never
	/// lowered here.
	/// </summary>
	public void Multi_SetModuleData(MGModuleData mData)
	{
		hp = mData.hp;
		if(maxHp < hp)
		{
			maxHp = hp;
		}
	}

	private IEnumerator DelayEnableHpBar()
	{
		yield return null;
	}

	public void Init()
	{
		// Children get their parentModule from this list. Damage forwarding and DisableModule both
		// use that link.
		foreach (MGBaseModule cm in childModules)
		{
			cm.parentModule = this;
		}

		if(hitBox == null)
		{
			hitBox = gameObject.GetComponent<Collider2D>();
		}

		// A part with no assigned flash sprite uses its own SpriteRenderer if its object name
		// contains "Flash".
		if(hitFlash == null
			&& name.Contains("Flash"))
		{
			hitFlash = GetComponent<SpriteRenderer>();
		}

		if(hitFlash != null)
		{
			// Alpha 0 keeps the flash hidden until FlashOnHit sets flashColor.
			hitFlash.color = COLOR_FLASH_OFF;
 		}

		if(hitFlash2 != null)
		{
			hitFlash2.color = COLOR_FLASH_OFF;
		}
	}

	protected void OnEnable()
	{
		foreach (MGTweener tw in awakeTweens)
		{
			tw.PlayForward(true);
		}
	}

	/// <summary>
	/// Adds disableShotOnEnable to the boss's temporary disabled shots for the current phase. The
	/// Contains check keeps it from being added twice.
	/// </summary>
	public void InitModule()
	{	
		if (parentBossController != null)
		{
			parentBossController.InitTmpDisabledShots();
		}

		if (disableShotOnEnable >= 0 && parentBossController != null && !parentBossController.tmpDisabledShots[parentBossController.currentPhase].array.Contains(disableShotOnEnable))
		{
			parentBossController.tmpDisabledShots[parentBossController.currentPhase].array.Add(disableShotOnEnable);
		}
	}

	public virtual void ChangeHpByChild(float delta)
	{
		health += delta;
	}

	protected override float OnHpChanged(float delta)
	{
		// Only damage is scaled, e.g. -100 with dmgRecvMult 1.5 becomes -150. The crit particle
		// plays only for multipliers above 1.
		if(delta < 0)
		{
			delta *=  dmgRecvMult;		
			if(dmgRecvMult > 1f && psCritDmgImpact != null)
			{
				psCritDmgImpact.Play();
			}
		}

		// The scaled delta, heals included, is also applied to the parent module.
		if(parentModule != null)
		{
			parentModule.ChangeHpByChild(delta);
		}

		if(delta < 0)
		{
			FlashOnHit();
			if(parentBossController != null)
			{
				// When the parent is the boss controller itself, ChangeHpByChild has already
				// passed it this delta, so it is not added a second time.
				if(parentModule != parentBossController) parentBossController.health += delta;
				parentBossController.OnModuleGetHit(this);
			}
		}
		return base.OnHpChanged(delta);
	}

	protected override void Die()
	{
		// A part scores as the game's enemies do. A module without a parent (the boss itself) has
		// no one to tell of its death, and its parts already hold its score.
		if(parentModule != null)
		{
			AddDeathScore();
		}
		// A root module passes false, which skips the burning effect and the parent notice, since
		// it has no parent.
		DisableModule(parentModule != null);
	}

	/// <summary>
	/// A part disables itself, then every living child is forced to die. A root module only kills
	/// its children here.
	/// </summary>
	protected void BossDes()
	{
		if(parentModule != null)
		{
			DisableModule();
		}
		DesChildren();
	}

	public void FlashOnHit()
	{
		if(hitFlash == null)
		{
			return;
		}
		else if(lastFlashTime + flashGap > Time.time)
		{
			return;
		}

		if(parentBossController != null && parentBossController.cloak != null && parentBossController.cloak.isCloaked)
		{
			return;
		}

		// Killing the running fade lets the new one start from full flashColor.
		if(twnFlash != null)
		{
			twnFlash.Kill();
		}

		hitFlash.color = flashColor;
		twnFlash = hitFlash.DOFade(0f, 0.2f);
		lastFlashTime = Time.time;

		// The second sprite flashes only while active in the hierarchy and follows the first
		// sprite's timing.
		if(hitFlash2 != null && hitFlash2.gameObject.activeInHierarchy)
		{
			if(twnFlash2 != null)
			{
				twnFlash2.Kill();
			}
			hitFlash2.color = flashColor;
			twnFlash2 = hitFlash2.DOFade(0f, 0.2f);
		}
	}

	/// <summary>
	/// Turns off the phase override that DisableModule switched on.
	/// </summary>
	public void ReleaseAnimOverride()
	{
		if(currentAnimOverride != null)
		{
			currentAnimOverride.enabled = false;
			currentAnimOverride = null;
		}
	}

	public void DesChildren()
	{
		foreach(MGBaseModule cm in childModules)
		{
			// Living children get hp -1 and CheckDie, the same path that Kill uses.
			if(!cm.isDead && cm.hp > 0)
			{
				cm.hp = -1;
				cm.CheckDie();
			}
		}
	}

	public void DisableModule(bool nonRemote = true)
	{
		try
		{
			// The isDead guard means a second call returns at once, so the death steps run only
			// once.
			if(isDead)
			{
				return;
			}
			isDead = true;
			if(hitBox != null)
			{
				hitBox.enabled = false;
			}

			// The override runs only if the array has an entry for the current phase, e.g. phase 2
			// needs a Length of at least 3.
			if (parentBossController != null && phaseDisableAnimOverride.Length > parentBossController.currentPhase && phaseDisableAnimOverride[parentBossController.currentPhase] != null)
			{
				currentAnimOverride = phaseDisableAnimOverride[parentBossController.currentPhase];
				currentAnimOverride.enabled = true;
			}

			if (nonRemote && burnOnDes)
			{			
				if (prefabBurning != null)
				{
					// The burning effect is created only if none exists. It is parented to this
					// module, at the placeholder or at the module's origin.
					if (effectBurning == null)
					{
						effectBurning = Instantiate(prefabBurning).GetComponent<ParticleSystem>();
						effectBurning.transform.SetParent(transform);
						if (placeholderBurning != null)
						{
							effectBurning.transform.position = placeholderBurning.position;
						}
						else
						{
							effectBurning.transform.localPosition = Vector3.zero;
						}
					}
				}

				if (effectBurning != null)
				{
					// Caps the burning effect at maxBurnParticles (50) before it plays.
					effectBurning.maxParticles = maxBurnParticles;
					effectBurning.Play();
				}
			}

			if(objDisabled != null)
			{
				objDisabled.SetActive(true);
			}
			// By default the object stays active after death. Only when the flag is false is it
			// hidden.
			if(!onlyDisableOnDead)
			{
				gameObject.SetActive(false);
			}

			if(nonRemote)
			{
				parentModule.OnChildDie(this);
			}

			// Hides the object two levels above hpBoss.
			if(hpBoss != null)
			{
				hpBoss.transform.parent.parent.gameObject.SetActive(false);
			}

			if(weapon != null)
			{
				weapon.SetActive(false);
			}

			foreach(MonoBehaviour mb in disableOnDes)
			{
				if(mb != null)
				{
					mb.enabled = false;
				}
			}

			foreach(GameObject go in deactivateOnDes)
			{
				if(go != null)
				{
					go.SetActive(false);
				}
			}

			foreach(GameObject go in activateOnDes)
			{
				if(go != null)
				{
					go.SetActive(true);
				}
			}

			// If the parent is the boss controller and this is not its last phase, only the phase
			// ends. With 3 entries in phaseShots, phases 0 and 1 end this way and phase 2 destroys
			// the boss. Otherwise the parent is destroyed, through its controller's BossDes if it
			// has one.
			if(isCritical)
			{
				if(parentModule.gameObject == parentBossController.gameObject
					&& parentBossController.currentPhase < parentBossController.phaseShots.Length - 1)
				{
					parentBossController.KillCurrentPhase(false);
				}
				else
				{
					MGBossController_OLD boss = parentModule.GetComponent<MGBossController_OLD>();
					if(boss != null)
					{
						boss.BossDes();
					}
					else
					{
						parentModule.BossDes();
					}
				}
			}
		}
		catch(System.Exception e)
		{
			// The error is logged and shown on the debug overlay, not thrown. Steps after the
			// failing one are skipped, but isDead stays true.
			Debug.LogError("> EXCEPTION: DisableModule: " + name + " :: " + e);
			if(MGDebugHotkey.instance != null)
			{
				MGDebugHotkey.instance.txtError.text = "ERROR: DisableModule: " + name + " :: " + e.ToString();
			}
		}
	}

	/// <summary>
	/// Empty hook for subclasses. DisableModule calls it on the parent.
	/// </summary>
	public virtual void OnChildDie(MGBaseModule child)
	{

	}

	/// <summary>
	/// As DesChildren does, a living part's hp is set and checked: at 0 it dies and tells its
	/// parent, at 1 (to1HP) it lives on.
	/// </summary>
	public virtual void Kill(bool to1HP)
	{
		if(!isDead && hp > 0)
		{
			hp = to1HP ? 1 : 0;
			CheckDie();
		}
	}

	public void Unhide()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		// Dead parts and parts already hidden are left as they are.
		if(!isDead && gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	public void ShowHitBox(bool isShown)
	{
		// A dead part's hitbox can be hidden but never shown again.
		if(isShown && isDead)
		{
			return;
		}
		hitBox.enabled = isShown;
	}

	public void ApplyStun(float duration)
	{

	}
}
