/*
 * Runs the player's ship: each frame it reads touch or drag input to move the ship inside fixed
 * bounds, runs the ship's entry and exit flight phases, and fires the current weapon on a timer.
 * Update is the hub. It moves the ship, advances the timers (shot cadence sec, side-shot cycle
 * secCD, slow-motion secSlow, super time) and then calls Shoot, which picks a delay by weapon and
 * level and calls Fire. Fire dispatches on typeBull to a per-weapon pattern method that spawns
 * pooled bullets or casts laser rays, with damage scaled by upgrade and skin values from
 * PlayerPrefs and ItemManager. levelBull (0–13) picks the pattern and indexes the 14-entry tables,
 * and super mode fires the level-13 pattern. Releasing a touch can slow time to 0.1 and show an
 * item panel, and pressing again restores normal speed.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using System.Collections;

public class PlayerController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Percent of base damage added per upgrade level read from a "PowerUpShip" key; for example
	/// base 1 at upgrade level 2 becomes 1 + 1 × 9 × 2 / 100 = 1.18.
	/// </summary>
	public const float UPGRADE_DAMAGE_PERCENTAGE = 9f;
	/// <summary>
	/// Multiplies the per-enemy damage of the typeBull 8 main shot; at level 0 the table value
	/// 1.364 becomes 1.364 × 0.55 ≈ 0.75.
	/// </summary>
	public const float MAIN_DAMAGE_DECREASE_RATIO = 0.55f;
	/// <summary>
	/// Passed as the trailing type argument of several bullet setups (weapons 6, 7 and the typeBull
	/// 8 rockets); skin 2 of spaceship 8 passes 100 in its place.
	/// </summary>
	public const int DECREASE_DAMAGE_AFTER_HIT_ENEMY = 30;
	public Vector2 maxXAndY;
	public Vector2 minXAndY;
	[HideInInspector]
	public PointerEventData eventData;
	/// <summary>
	/// When true, Update snaps the ship to the stored pointer event every frame; OnPointerDown sets
	/// it, and OnPointerUp and SetDefaut clear it.
	/// </summary>
	private bool checkPoint;
	/// <summary>
	/// Set on the press frame of the non-drag input path and cleared on release; on the first level
	/// Update does nothing past movement until this turns true.
	/// </summary>
	public bool checkTouch;
	/// <summary>
	/// Pointer world position from the previous frame, which turns absolute pointer positions into
	/// a per-frame move delta; it becomes 0 after any frame with no press.
	/// </summary>
	private float lastX;
	private float lastY;
	public float xMargin = 1f;
	public float yMargin = 1f;
	public float xSmooth = 8f;
	public float ySmooth = 8f;
	public Image image;
	public LayerMask maskCheck;
	private GameObject[] bulletsRed;
	private GameObject[] bulletsGreen;
	private GameObject[] bulletsYellow;
	[Range(0, 10)]
	public int typeBull;
	[Range(0, 13)]
	public int levelBull;
	[HideInInspector]
	public int countBull = 15;
	/// <summary>
	/// Shoot recomputes this every frame before comparing it with sec, so any value set in the
	/// inspector is replaced at once.
	/// </summary>
	public float shootDelay;
	/// <summary>
	/// Seconds since the last shot; Shoot fires once this reaches shootDelay and then resets it to
	/// 0.
	/// </summary>
	private float sec;
	private float secBulet9;
	/// <summary>
	/// Seconds since the last four-rocket volley of weapon 8, compared in FireSubAimBull9 against
	/// bullet9SubArmDuration.
	/// </summary>
	private float secSubAimBulet9;
	/// <summary>
	/// Seconds since the last spread volley of weapon 8, compared in FireSubBullet9 against
	/// bullet9SubDuration.
	/// </summary>
	private float secSubBulet9;
	private Vector2 tempVec2 = Vector2.zero;
	private float secSubBulet7;
	/// <summary>
	/// Cycle timer for weapon 6's side shots, which fire only while it is at or below 0. Update
	/// resets it to -0.07 when it passes the level threshold, and it starts at -0.07 so that a side
	/// volley is ready at once.
	/// </summary>
	private float secCD = -0.07f;
	/// <summary>
	/// Slow-motion countdown that Update lowers by 20 × scaled frame time, restoring normal speed
	/// at 0; ShowItem sets it to 5, and HiddenItem parks it at 10000 so it does not run out.
	/// </summary>
	private float secSlow = 5f;
	/// <summary>
	/// Throttle for repeating fire sounds, counted down every Update; weapon 8 waits for it to
	/// reach 0 and then sets it to 0.651 s.
	/// </summary>
	private float timeplaySound = 0.3f;
	/// <summary>
	/// While true, Shoot uses the faster super delays and Fire passes level 13 to every pattern;
	/// Update ends it once timesuper passes its limit.
	/// </summary>
	public bool super;
	[HideInInspector]
	public float timesuper;
	/// <summary>
	/// Guards the blink so FadeSuper starts only once per super period; timeFade counts the blink's
	/// on-phases.
	/// </summary>
	private bool checkFade;
	private int timeFade;
	/// <summary>
	/// Indexed by typeBull in Fire for every type above 3, so it needs an entry at each such index
	/// that is used.
	/// </summary>
	public AudioClip[] clip;

	/// <summary>
	/// Handle to the running shield-bomb loop, kept so FireSheildBomb can stop an earlier run
	/// before starting a new one.
	/// </summary>
	Coroutine bull9FireShieldCoroutine;

	private Player player;
	[HideInInspector]
	public int levelBulletSave;
	public ParticleSystem preparceShieldEffect;
	public CircleCollider2D sheildCollider;
	/// <summary>
	/// True between a weapon-7 side pair and EndSub, so FireSub8 skips every call made in that
	/// window.
	/// </summary>
	private bool checkFire;
	private Transform mTransform;
	private AudioSource mAudioSource;
	private float xPos;
	private float yPos;
	private CameraFollow mCameraFollow;
	private int currentTypeBullet;
	private bool isTutorial;
	private bool levelBulletSet;
	/// <summary>
	/// Set when the shield-bomb loop starts; while it is true, FireSheildBomb starts no second
	/// loop.
	/// </summary>
	public bool isFireSheildStart { get; set; }

	/// <summary>
	/// Per-level beam damage for weapon 4, read by FireLaze with levelBull; super mode reads the
	/// last entry instead.
	/// </summary>
	private float[] dmgLaze = new float[]
	{
		1.2f,
		2.4f,
		3.6f,
		4.8f,
		6f,
		7.2f,
		8.4f,
		9.6f,
		10.8f,
		12f,
		13.2f,
		14.4f,
		15.6f,
		25f
	};
	
	private float[] dmgLazeShip9 = new float[]
	{
		1.2f,
		2.4f,
		3.6f,
		4.8f,
		6f,
		7.2f,
		8.4f,
		9.6f,
		10.8f,
		12f,
		13.2f,
		14.4f,
		15.6f,
		25f
	};
	
	private float[] bullet9SheildDamage = new float[]
	{
		1.2f,
		2.4f,
		3.6f,
		4.8f,
		6f,
		7.2f,
		8.4f,
		9.6f,
		10.8f,
		12f,
		13.2f,
		14.4f,
		15.6f,
		25f
	};
	
	/// <summary>
	/// Seconds between the spread volleys of weapon 8 at each level, falling from 5 at level 0 to
	/// 3.6 at level 13.
	/// </summary>
	private float[] bullet9SubDuration = new float[]
	{
		5f,
		4.9f,
		4.8f,
		4.7f,
		4.6f,
		4.5f,
		4.4f,
		4.3f,
		4.2f,
		4.1f,
		4f,
		3.8f,
		3.7f,
		3.6f
	};
	
	/// <summary>
	/// Seconds between the four-rocket volleys of weapon 8, indexed by levelBull, falling from 4 to
	/// 1.
	/// </summary>
	private float[] bullet9SubArmDuration = new float[]
	{
		4f,
		3.8f,
		3.6f,
		3.4f,
		3.2f,
		3f,
		2.8f,
		2.6f,
		2.4f,
		2.2f,
		2f,
		1.8f,
		1.6f,
		1f
	};
	
	/// <summary>
	/// Base rocket damage per level, before FireAimBull9 adds its skill bonus.
	/// </summary>
	private float[] bullet9RocketDamage = new float[]
	{
		3f,
		3.3f,
		3.6f,
		3.9f,
		4.2f,
		4.5f,
		4.8f,
		5.1f,
		5.4f,
		5.7f,
		6f,
		6.3f,
		6.6f,
		6.9f
	};
	
	/// <summary>
	/// Direct damage of the weapon-8 main shot at each level, passed as dmg.
	/// </summary>
	private float[] bullet9MainDamage = new float[]
	{
		2.05f,
		4.39f,
		5.76f,
		9.28f,
		13.09f,
		14.57f,
		17.05f,
		19.49f,
		23.08f,
		24.12f,
		26.34f,
		26.8f,
		31.76f,
		47.13f
	};

	/// <summary>
	/// Second damage value of the weapon-8 main shot; FireBull9Main multiplies it by
	/// MAIN_DAMAGE_DECREASE_RATIO and passes it as dmgPerEnemy.
	/// </summary>
	private float[] bullet9MainDamageForEnemy = new float[]
	{
		1.364f,
		2.893f,
		4.037f,
		5.995f,
		8.14f,
		9.90f,
		11.33f,
		13.096f,
		14.81f,
		16.52f,
		17.413f,
		18.59f,
		21.67f,
		31.834f
	};
	
	/// <summary>
	/// Base bullet damage of weapon 9 per level, which FireBull10 doubles before its own 10% bonus.
	/// </summary>
	private float[] dmgBullet10 = new float[]
	{
		2.5f,
		5f,
		7.5f,
		10f,
		12.5f,
		15f,
		17.5f,
		20f,
		22.5f,
		25f,
		27.5f,
		30f,
		32.5f,
		50f
	};
	
	/// <summary>
	/// Beam damage of weapon 9 per level; FireLazeBull10 uses 60% of it normally and the full last
	/// entry in super.
	/// </summary>
	private float[] dmgLaze10 = new float[]
	{
		2.4f,
		4.8f,
		7.2f,
		9.6f,
		12f,
		14.4f,
		16.8f,
		19.2f,
		21.6f,
		24f,
		26.4f,
		28.8f,
		31.2f,
		50f
	};
	
	/// <summary>
	/// Number of spread bullets in each weapon-8 volley per level, split evenly between left and
	/// right angles.
	/// </summary>
	int[] maxSubBullet = new int[]
	{
		4,
		4,
		4,
		6,
		6,
		6,
		8,
		8,
		8,
		8,
		10,
		10,
		10,
		12
	};

	/// <summary>
	/// Seconds by which the shield warning and collider precede the next bomb; with the default 2
	/// and a 15 s interval, the warning comes 13 s after a bomb.
	/// </summary>
	public float delayBeforeFireShield = 2f;

	/// <summary>
	/// Returns the instance Awake stored, or searches the scene when it is read before any Awake
	/// has run.
	/// </summary>
	public static PlayerController Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType<PlayerController>();
			}
			return mInstance;
		}
	}

	public bool CheckTouch
	{
		get
		{
			return checkTouch;
		}
	}

	/// <summary>
	/// Caches components and registers the singleton in Awake, so other objects can use Instance
	/// from their own Start.
	/// </summary>
	private void Awake()
	{
		mInstance = this;
		mTransform = transform;
		mAudioSource = GetComponent<AudioSource>();
		player = GetComponent<Player>();
		mCameraFollow = FindObjectOfType<CameraFollow>();
		isTutorial = TSingleton<GameContext>.Instance.isTutorial;
	}

	/// <summary>
	/// Sets the base shot delay and applies the boss-campaign level, then handles a pending item
	/// and the first-level hand hint.
	/// </summary>
	private void Start()
	{
		shootDelay = 0.12f;
		if (GameManager.Instance.bossCampaign)
		{
			// LimitPower1 is the same key LevelBullUp uses as the cap for weapon 0, so the boss
			// start level equals that weapon's cap, while the saved level is set to 12.
			levelBull = 9 + PlayerPrefs.GetInt("LimitPower1", 0);
			levelBulletSave = 12;
		}
		// In single player outside the boss campaign, a bomb or invisibility item that is already
		// active slows time to 0.1 and opens the item panel from the first frame.
		if (this.IsCanShowInGameItem())
		{
			ItemManager.isInvi = false;
			if (ItemManager.activeBoom || ItemManager.activeInvi)
			{
				Time.timeScale = 0.1f;
				ShowItem2();
			}
		}
		if (!TSingleton<GameContext>.Instance.isLevel1)
		{
			GameManager.Instance.HideHand();
		}
	}

	/// <summary>
	/// Blinks child 0 of each child that has more than three children near the end of super. This
	/// half switches them on, and FadeSuper2 switches them off 0.3 s later and calls back. timeFade
	/// counts the on-phases, so the fourth call returns with the children left on: on at 0, 0.6,
	/// 1.2 and 1.8 s. The super-end code in Update then switches child 0 off.
	/// </summary>
	private void FadeSuper()
	{
		timeFade++;
		for( int i = 0; i < mTransform.childCount; i++ )
		{
			if( mTransform.GetChild( i ).childCount > 3 )
			{
				mTransform.GetChild(i).GetChild(0).gameObject.SetActive(true);
			}
		}

		if( timeFade > 3 )
		{
			return;
		}
		Invoke("FadeSuper2", 0.3f);
	}

	/// <summary>
	/// Off half of the blink; it schedules FadeSuper each time, and FadeSuper decides when the
	/// cycle stops.
	/// </summary>
	private void FadeSuper2()
	{
		for( int i = 0; i < mTransform.childCount; i++ )
		{
			if( mTransform.GetChild( i ).childCount > 3 )
			{
				mTransform.GetChild(i).GetChild(0).gameObject.SetActive(false);
			}
		}

		Invoke("FadeSuper", 0.3f);
	}

	// Update is called once per frame
	private void Update()
	{
		// countMove acts as a phase. At 0 it moves straight to 2, which is play. At 3 the ship
		// slides down and then moves to 4. At 4 it flies up to y 1300 and then moves to 5. Each
		// move starts once, when no move of the ship is running. Shooting happens only in phase 2.
		if(GameManager.Instance.countMove == 0)
		{
			GameManager.Instance.countMove = 2;
		} else if(GameManager.Instance.countMove == 3 && !DOTween.IsTweening(mTransform))
		{
			mTransform.DOLocalMoveY(mTransform.localPosition.y - 100, 0.8f).SetEase(Ease.Linear).OnComplete(()=>{
				GameManager.Instance.countMove = 4;
			});
		}else if(GameManager.Instance.countMove == 4 && !DOTween.IsTweening(mTransform))
		{
			mTransform.DOLocalMoveY(1300, 1f).SetEase(Ease.Linear).OnComplete(()=>{
				GameManager.Instance.countMove = 5;
			});
		}
		
		// In special mode the weapon comes from ItemManager.levelSpecial, which is 1-based
		// (levelSpecial 3 gives type 2); the ship model is swapped only when the type differs from
		// the last one applied.
		if (ItemManager.isSpecialMode)
		{
			typeBull = ItemManager.levelSpecial - 1;
			if (typeBull != this.currentTypeBullet)
			{
				this.currentTypeBullet = typeBull;
				player.ChangePlayer(typeBull);
			}
		}
		// Counted down before any early return, so sound throttling keeps running even while the
		// first level waits for a touch.
		timeplaySound -= Time.deltaTime;
		TouchMove();
		// On the first level nothing below runs until the first press sets checkTouch; that press
		// clears the level flag for good and hides the hint hand.
		if (TSingleton<GameContext>.Instance.isLevel1)
		{
			if (!checkTouch)
			{
				return;
			}
			TSingleton<GameContext>.Instance.isLevel1 = false;
			GameManager.Instance.HideHand();
		}
		// After a win or loss the timers stop and the ship neither shoots nor follows the pointer,
		// though TouchMove above still ran this frame.
		if (GameManager.state == GameManager.State.Win || GameManager.state == GameManager.State.Lose || GameManager.state == GameManager.State.Win4Pvp)
		{
			return;
		}
		// secSlow falls 20 times faster than scaled game time: from 5 at timeScale 0.1 it reaches
		// 0 after 0.25 game seconds, which is about 2.5 real seconds.
		secSlow -= Time.deltaTime * 20f;
		secCD += Time.deltaTime;
		// The side-shot cycle is (14 − level) × 0.15 s, halved for skin 2 of spaceship 7 when the
		// ship type is 6, and super counts as level 13. At level 4 outside super, secCD runs from
		// -0.07 to 1.5, and side shots are allowed only in the first 0.07 s of each cycle.
		if (ItemManager.indexSkinSpaceship7 == 2 && player.GetTypeShip() == 6)
		{
			if (secCD > (14 - (!super ? levelBull : 13)) * 0.075f) secCD = -0.07f;
		}
		else if (secCD > (14 - (!super ? levelBull : 13)) * 0.15f) secCD = -0.07f;
		// Normal speed returns and the item panel hides; HiddenItem also parks secSlow at 10000,
		// so this branch does not repeat every frame.
		if (secSlow <= 0f)
		{
			Time.timeScale = 1f;
			this.HiddenItem();
		}
		// Super lasts 10 + 2 × CardTimeSuper seconds, and the blink starts 2 s before its end;
		// with CardTimeSuper 1 the blink starts at 10 s and super ends at 12 s.
		if (super)
		{
			timesuper += Time.deltaTime;
			if( timesuper >= ( 8 + PlayerPrefs.GetInt( "CardTimeSuper", 0 ) * 2 ) && checkFade == false )
			{
				checkFade = true;
				timeFade = 0;
				FadeSuper();
			}
			
			if (timesuper > (10 + PlayerPrefs.GetInt("CardTimeSuper", 0) * 2))
			{
				// Ending super resets the beam visuals of the two beam weapons (types 4 and 9),
				// refreshes the power text when that controller exists, and switches off child 0
				// of every child that has one, which undoes a blink that ended on.
				super = false;
				if (typeBull == 4)
				{
					Player.Instance.SetLevelLaze(false);
				}
				if (typeBull == 9)
				{
					Player.Instance.SetLevelLaze10(false);
				}
				if (SingletonGame<PowerController>.Instance != null)
				{
					SingletonGame<PowerController>.Instance.UpdateText();
				}
				timesuper = 0f;
				checkFade = false;
				for( int i = 0; i < mTransform.childCount; i++ )
				{
					if( mTransform.GetChild( i ).childCount > 0 )
					{
						mTransform.GetChild(i).GetChild(0).gameObject.SetActive(false);
					}
				}
			}
		}
		// The cadence timers advance on every playing frame, shooting or not, so a shot is already
		// due when phase 2 begins after a long enough wait.
		sec += Time.deltaTime;
		secBulet9 += Time.deltaTime;
		secSubAimBulet9 += Time.deltaTime;
		secSubBulet9 += Time.deltaTime;
		secSubBulet7 += Time.deltaTime;
		if (GameManager.Instance.countMove == 2)
		{
			Shoot();
		}
		// Drag mode: the ship jumps to the world point under the stored pointer event, 0.8 units
		// higher when ItemManager.isBottom is set, and keeps its own z.
		if (checkPoint)
		{
			if (!ItemManager.isDrag)
			{
				return;
			}
			Vector3 pointerPos = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0f));
			if (ItemManager.isBottom)
			{
				pointerPos.y += 0.8f;
			}
			mTransform.position = new Vector3(pointerPos.x, pointerPos.y, mTransform.position.z);
		}
	}

	/// <summary>
	/// True only in single player outside the boss campaign; callers use it to decide whether the
	/// slow-motion item panel may appear.
	/// </summary>
	private bool IsCanShowItem()
	{
		return !GameManager.Instance.multiPlayer && !GameManager.Instance.bossCampaign;
	}

	private bool IsCanShowInGameItem()
	{
		return !GameManager.Instance.multiPlayer && !GameManager.Instance.bossCampaign;
	}

	/// <summary>
	/// Handles input only in phases 1 and 2. In drag mode this method handles only the slow-motion
	/// toggle, because Update moves the ship from OnPointerDown's event; otherwise it checks pause
	/// and state and hands off to CheckShowItem.
	/// </summary>
	private void TouchMove()
	{
		if (GameManager.Instance.countMove < 1 || GameManager.Instance.countMove > 2)
		{
			return;
		}
		if (ItemManager.isDrag)
		{
			// A press in drag mode restores normal speed and hides the item panel, then skips the
			// release check for this frame.
			if (Input.GetMouseButtonDown(0))
			{
				if (this.IsCanShowInGameItem())
				{
					Time.timeScale = 1f;
					secSlow = 10000f;
					this.HiddenItem();
				}
				return;
			}
			// A release slows time to 0.1 and opens the panel only when a bomb or invisibility
			// item is active and invisibility is not already running.
			if (Input.GetMouseButtonUp(0) && this.IsCanShowInGameItem() && !ItemManager.isInvi && (ItemManager.activeBoom || ItemManager.activeInvi))
			{
				Time.timeScale = 0.1f;
				this.ShowItem();
				return;
			}
		}
		else
		{
			if (ItemManager.isPause)
			{
				return;
			}
			if (GameManager.state != GameManager.State.Playing && GameManager.state != GameManager.State.WaitWin)
			{
				return;
			}
			this.CheckShowItem();
		}
	}

	/// <summary>
	/// Moves the ship relative to the pointer. The press frame records the pointer and resumes
	/// normal time, each held frame moves the ship by the pointer's change since the last frame,
	/// and the release clears checkTouch and may slow time to show items. xPos and yPos start at 0
	/// on every call, so idle frames store 0 as the last position, and the next press frame stores
	/// a fresh one before any delta is taken.
	/// </summary>
	private void CheckShowItem()
	{
		this.xPos = 0f;
		this.yPos = 0f;
		if (Input.GetMouseButtonDown(0))
		{
			this.checkTouch = true;
			Vector3 pointerPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			this.xPos = pointerPos.x;
			this.yPos = pointerPos.y;
			if (this.IsCanShowInGameItem())
			{
				Time.timeScale = 1f;
				this.secSlow = 10000f;
				this.HiddenItem();
			}
		}
		else
		{
			if (Input.GetMouseButton(0))
			{
				Vector3 pointerPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				this.xPos = pointerPos.x;
				this.yPos = pointerPos.y;
				if (this.checkTouch)
				{
					// Example: the pointer at x 1.2 last frame and 1.5 now moves the ship 0.3 to
					// the right, before Move clamps it.
					this.tempVec2.x = this.xPos - this.lastX;
					this.tempVec2.y = this.yPos - this.lastY;
					this.Move(this.tempVec2);
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				this.checkTouch = false;
				if (this.IsCanShowInGameItem() && !ItemManager.isInvi && (ItemManager.activeBoom || ItemManager.activeInvi))
				{
					Time.timeScale = 0.1f;
					this.ShowItem();
				}
			}
		}
		this.lastX = this.xPos;
		this.lastY = this.yPos;
	}

	/// <summary>
	/// Circle cast whose radius grows with level: with the defaults it is 0.2 + 0.022 × level,
	/// which is 0.486 at level 13. The origin is moved forward by one radius, so the circle starts
	/// just ahead of the source instead of around it. Without fromT it casts from this ship along
	/// its up; with fromT it casts along fromT's right. It returns the first hit on maskCheck
	/// within maxDist.
	/// </summary>
	public RaycastHit2D CastLaser5Rays(float maxDist = 13, float radiusPerLevel = 0.022f, float minRadius = 0.2f, Transform fromT = null)
	{
		if (fromT == null)
		{
			fromT = mTransform;
			castLaser5Rays_dir = fromT.up;
		}
		else
		{
			castLaser5Rays_dir = fromT.right;
		}

		castLaser5Rays_rad = minRadius + radiusPerLevel * this.levelBull;
		return Physics2D.CircleCast(fromT.position + castLaser5Rays_dir * castLaser5Rays_rad, castLaser5Rays_rad, castLaser5Rays_dir, maxDist, maskCheck);
	}

	/// <summary>
	/// When invisibility is already running, time goes back to normal instead of staying slowed;
	/// secSlow 5 then keeps the panel up for 0.25 game seconds before Update hides it.
	/// </summary>
	public void ShowItem()
	{
		if (ItemManager.isInvi)
		{
			Time.timeScale = 1f;
		}
		Singleton<ItemInGamePlay>.Instance.ShowItem();
		this.secSlow = 5f;
	}

	/// <summary>
	/// Like ShowItem but leaves timeScale alone; Start sets the 0.1 slowdown itself just before
	/// calling it.
	/// </summary>
	public void ShowItem2()
	{
		Singleton<ItemInGamePlay>.Instance.ShowItem();
		this.secSlow = 5f;
	}

	/// <summary>
	/// 10000 keeps Update's countdown from hiding the panel again for 500 game seconds.
	/// </summary>
	private void HiddenItem()
	{
		Singleton<ItemInGamePlay>.Instance.HiddenItem();
		this.secSlow = 10000f;
	}

	/// <summary>
	/// Adds the delta and clamps to x −3.6..3.6 and y −6.4..6.4 in world units; these bounds are
	/// fixed here, not read from minXAndY or maxXAndY. For example x 3.5 plus 0.3 stops at 3.6.
	/// </summary>
	private void Move(Vector2 direction)
	{
		Vector2 minPos;
		minPos.x = -3.6f;
		minPos.y = -6.4f;
		Vector2 maxPos;
		maxPos.x = 3.6f;
		maxPos.y = 6.4f;
		Vector2 newPos = mTransform.position;
		newPos += direction;
		newPos.x = Mathf.Clamp(newPos.x, minPos.x, maxPos.x);
		newPos.y = Mathf.Clamp(newPos.y, minPos.y, maxPos.y);
		mTransform.position = newPos;
	}

	private void MoveTo(Vector3 newPos)
	{
		if (!ItemManager.isDrag)
		{
			return;
		}
		if (ItemManager.isBottom)
		{
			newPos.y += 0.5f;
		}
		mTransform.DOMove(newPos, 0.5f).SetEase(Ease.Linear);
	}

	/// <summary>
	/// Clears checkPoint so Update stops snapping the ship to the last pointer event.
	/// </summary>
	public void SetDefaut()
	{
		this.checkPoint = false;
	}

	/// <summary>
	/// Acts only in drag mode, where it stops pointer following and clears checkTouch. The slowdown
	/// and panel follow only when IsCanShowItem is false (multiplayer or boss campaign),
	/// invisibility is off and a bomb or invisibility item is active.
	/// </summary>
	public virtual void OnPointerUp(PointerEventData ped)
	{
		if (!ItemManager.isDrag)
		{
			return;
		}
		this.checkPoint = false;
		this.checkTouch = false;
		if (this.IsCanShowItem())
		{
			return;
		}
		if (ItemManager.isInvi)
		{
			return;
		}
		if (ItemManager.activeBoom || ItemManager.activeInvi)
		{
			Time.timeScale = 0.1f;
			this.ShowItem();
		}
	}

	/// <summary>
	/// Acts only in drag mode, and not while paused or outside Playing. It stores the event so
	/// Update can read its position and starts pointer following. Normal speed is restored and the
	/// panel hidden only when IsCanShowItem is false.
	/// </summary>
	public virtual void OnPointerDown(PointerEventData ped)
	{
		if (!ItemManager.isDrag)
		{
			return;
		}
		if (ItemManager.isPause)
		{
			return;
		}
		if (GameManager.state != GameManager.State.Playing)
		{
			return;
		}
		this.eventData = ped;
		this.checkPoint = true;
		if (this.IsCanShowItem())
		{
			return;
		}
		Time.timeScale = 1f;
		this.HiddenItem();
	}

	/// <summary>
	/// The cap is 9 + LimitPower for this weapon (key index typeBull + 1), so LimitPower1 = 2 gives
	/// 11 for weapon 0. Below the cap, both the live and the saved level rise by up; at or above
	/// it, the live level is set to the cap and the saved level stays. The test reads the saved
	/// level before adding, so with a cap of 11, a save of 10 and up 3 both become 13 until a later
	/// call applies the cap.
	/// </summary>
	public void LevelBullUp(int up = 1)
	{
		if (this.levelBulletSave >= 9 + PlayerPrefs.GetInt("LimitPower" + (typeBull + 1), 0))
		{
			levelBull = 9 + PlayerPrefs.GetInt("LimitPower" + (typeBull + 1), 0);
		}
		else
		{
			levelBull += up;
			levelBulletSave += up;
		}
	}

	/// <summary>
	/// Sets both levels directly, with no cap applied.
	/// </summary>
	public void DownBull(int levelb)
	{
		levelBull = levelb;
		levelBulletSave = levelb;
	}

	/// <summary>
	/// Switches weapon and recomputes the live level as the saved level capped by the new weapon's
	/// limit. With a save of 12 and a LimitPower of 1 the cap is 10, so levelBull becomes 10 while
	/// the save stays 12, and switching to a weapon with a higher cap brings the higher level back.
	/// </summary>
	public void UpdateLevelBull(int type)
	{
		typeBull = type;
		if (levelBulletSave >= 9 + PlayerPrefs.GetInt("LimitPower" + (typeBull + 1), 0))
		{
			levelBull = 9 + PlayerPrefs.GetInt("LimitPower" + (typeBull + 1), 0);
		}
		else
		{
			levelBull = levelBulletSave;
		}
	}

	/// <summary>
	/// Picks a delay for the current weapon, fires once sec reaches it, and resets sec even when
	/// Fire returns without shooting.
	/// </summary>
	private void Shoot()
	{
		// Super delays start at 0.12 and are shorter for most weapons, down to 0.05 for type 2;
		// weapons 1, 3 and 4 keep 0.12.
		if (super)
		{
			this.shootDelay = 0.12f;
			if (typeBull == 2)
			{
				shootDelay = 0.05f;
			}
			if (typeBull == 0)
			{
				shootDelay = 0.108f;
			}
			if (typeBull == 5)
			{
				shootDelay = 0.07000001f;
			}
			if (typeBull == 6)
			{
				shootDelay = 0.08f;
			}
			if (typeBull == 7)
			{
				shootDelay = 0.08f;
			}
			if (typeBull == 8)
			{
				shootDelay = 0.07f;
			}
			if (typeBull == 9)
			{
				shootDelay = 0.225f;
			}
			if (this.sec < this.shootDelay)
			{
				return;
			}
			this.Fire(true);
			this.sec = 0f;
		}
		else
		{
			// Outside super the default is 0.115; types 0, 3, 6, 7 and 8 use fixed values, and
			// types 2, 5 and 9 speed up with level.
			this.shootDelay = 0.115f;
			if (typeBull == 2 && levelBull > 4)
			{
				// typeBull / 2 is 1 inside this branch, so the delay is 0.12 − 0.0075 × (level −
				// 4); level 8 gives 0.09.
				this.shootDelay = 0.12f - 0.0075f * (levelBull - 4) * (typeBull / 2);
			}
			if (typeBull == 0)
			{
				this.shootDelay = 0.108f;
			}
			if (typeBull == 3)
			{
				this.shootDelay = 0.08f;
			}
			if (typeBull == 5)
			{
				// Level 10 gives 0.15 − 0.05 = 0.1 s.
				this.shootDelay = 0.15f - levelBull * 0.005f;
			}
			if (typeBull == 6)
			{
				this.shootDelay = 0.08f;
			}
			if (typeBull == 7)
			{
				this.shootDelay = 0.08f;
			}
			if (typeBull == 8)
			{
				this.shootDelay = 0.07f;
			}
			if (typeBull == 9)
			{
				// Level 10 gives 0.45 − 0.15 = 0.3 s between shots.
				this.shootDelay = 0.45f - levelBull * 0.015f;
			}
			if (this.sec < this.shootDelay)
			{
				return;
			}
			this.Fire(false);
			this.sec = 0f;
		}
	}

    /// <summary>
    /// PowerUpShip1 adds 9% per upgrade level, then the skin adds 25%, 50% or 100% of the base dmg,
    /// not of the upgraded value. For dmg 1, upgrade 2 and skin 2: 1 + 0.18 + 0.5 = 1.68. Skin 0
    /// keeps sprite 0, and other skins use their own sprite id.
    /// </summary>
    private void FireRed(Vector3 posFire, float rot, float dmg = 1f, float speed = 14f)
    {
        int upgradeLevel = PlayerPrefs.GetInt("PowerUpShip" + 1, 0);
        BulletController bulletController = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0f, 0f, rot)));
        float damage = dmg;
        damage += dmg * UPGRADE_DAMAGE_PERCENTAGE * upgradeLevel / 100f;
        int skin = ItemManager.indexSkinSpaceship1;
        int skinType = 0;
        if (skin == 1)
        {
            damage += dmg * 0.25f;
            skinType = 24;
        }
        if (skin == 2)
        {
            damage += dmg * 0.5f;
            skinType = 25;
        }
        if (skin == 3)
        {
            damage += dmg * 1f;
            skinType = 26;
        }
		bulletController.setBull((skin == 0) ? 0 : skinType, 8, damage, speed);
    }

    /// <summary>
    /// Weapon 0 fires from one point 1 unit above the ship: levels 0–2 use side offsets, and from
    /// level 3 the bullets fan out by angle. The count rises from 1 at level 0 to 13 at level 12,
    /// while level 13 fires 11 bullets at double base damage and speed 16. A level outside 0–13
    /// fires nothing.
    /// </summary>
    private void FireRed(int level)
    {
        Vector3 firePos = mTransform.position;
        firePos.y += 1f;
        if (level == 0)
        {
            FireRed(firePos, 0f);
        }
        if (level == 1)
        {
            FireRed(firePos + new Vector3(0.08f, 0f, 0f), 0f);
            FireRed(firePos + new Vector3(-0.08f, 0f, 0f), 0f);
        }
        if (level == 2)
        {
            FireRed(firePos + new Vector3(0f, 0.1f, 0f), 0f);
            FireRed(firePos + new Vector3(-0.16f, 0f, 0f), 0f);
            FireRed(firePos + new Vector3(0.16f, 0f, 0f), 0f);
        }
        if (level == 3)
        {
            FireRed(firePos, 2f);
            FireRed(firePos, -2f);
            FireRed(firePos, 5f);
            FireRed(firePos, -5f);
        }
        if (level == 4)
        {
            FireRed(firePos, 2.5f);
            FireRed(firePos, -2.5f);
            FireRed(firePos, 5f);
            FireRed(firePos, -5f);
            FireRed(firePos, 0f);
        }
        if (level == 5)
        {
            FireRed(firePos, 2f);
            FireRed(firePos, -2f);
            FireRed(firePos, 4f);
            FireRed(firePos, -4f);
            FireRed(firePos, 6f);
            FireRed(firePos, -6f);
        }
        if (level == 6)
        {
            FireRed(firePos, 2.5f);
            FireRed(firePos, -2.5f);
            FireRed(firePos, 5f);
            FireRed(firePos, -5f);
            FireRed(firePos, 0f);
            FireRed(firePos, 7.5f);
            FireRed(firePos, -7.5f);
        }
        if (level == 7)
        {
            FireRed(firePos, 2f);
            FireRed(firePos, -2f);
            FireRed(firePos, 4f);
            FireRed(firePos, -4f);
            FireRed(firePos, 6f);
            FireRed(firePos, -6f);
            FireRed(firePos, 8f);
            FireRed(firePos, -8f);
        }
        if (level == 8)
        {
            FireRed(firePos, 2.5f);
            FireRed(firePos, -2.5f);
            FireRed(firePos, 5f);
            FireRed(firePos, -5f);
            FireRed(firePos, 0f);
            FireRed(firePos, 7.5f);
            FireRed(firePos, -7.5f);
            FireRed(firePos, 10f);
            FireRed(firePos, -10f);
        }
        if (level == 9)
        {
            FireRed(firePos, 2f);
            FireRed(firePos, -2f);
            FireRed(firePos, 4f);
            FireRed(firePos, -4f);
            FireRed(firePos, 6f);
            FireRed(firePos, -6f);
            FireRed(firePos, 8f);
            FireRed(firePos, -8f);
            FireRed(firePos, 10f);
            FireRed(firePos, -10f);
        }
        if (level == 10)
        {
            FireRed(firePos, 2.5f);
            FireRed(firePos, -2.5f);
            FireRed(firePos, 5f);
            FireRed(firePos, -5f);
            FireRed(firePos, 0f);
            FireRed(firePos, 7.5f);
            FireRed(firePos, -7.5f);
            FireRed(firePos, 10f);
            FireRed(firePos, -10f);
            FireRed(firePos, 12.5f);
            FireRed(firePos, -12.5f);
        }
        if (level == 11)
        {
            FireRed(firePos, 1.5f);
            FireRed(firePos, -1.5f);
            FireRed(firePos, 3.5f);
            FireRed(firePos, -3.5f);
            FireRed(firePos, 5.5f);
            FireRed(firePos, -5.5f);
            FireRed(firePos, 7.5f);
            FireRed(firePos, -7.5f);
            FireRed(firePos, 9.5f);
            FireRed(firePos, -9.5f);
            FireRed(firePos, 11.5f);
            FireRed(firePos, -11.5f);
        }
        if (level == 12)
        {
            FireRed(firePos, 1.5f);
            FireRed(firePos, -1.5f);
            FireRed(firePos, 3.5f);
            FireRed(firePos, -3.5f);
            FireRed(firePos, 5.5f);
            FireRed(firePos, -5.5f);
            FireRed(firePos, 0f);
            FireRed(firePos, 7.5f);
            FireRed(firePos, -7.5f);
            FireRed(firePos, 9.5f);
            FireRed(firePos, -9.5f);
            FireRed(firePos, 11.5f);
            FireRed(firePos, -11.5f);
        }
        if (level == 13)
        {		
			FireRed(firePos, 2.5f, 2f, 16f);
            FireRed(firePos, -2.5f, 2f, 16f);
            FireRed(firePos, 5f, 2f, 16f);
            FireRed(firePos, -5f, 2f, 16f);
            FireRed(firePos, 0f, 2f, 16f);
            FireRed(firePos, 7.5f, 2f, 16f);
            FireRed(firePos, -7.5f, 2f, 16f);
            FireRed(firePos, 10f, 2f, 16f);
            FireRed(firePos, -10f, 2f, 16f);
            FireRed(firePos, 12.5f, 2f, 16f);
            FireRed(firePos, -12.5f, 2f, 16f);
        }
    }

    /// <summary>
    /// For types above 3 the clip comes from clip[typeBull]: type 8 plays at most once per 0.651 s,
    /// and every other type plays on each shot; types 0–3 play nothing here. The switch then passes
    /// 13 instead of levelBull in super, while the beam weapon takes the super flag and reads its
    /// own table.
    /// </summary>
    private void Fire(bool super = false)
    {
        if (typeBull > 3)
        {
            mAudioSource.clip = clip[typeBull];
            if (typeBull == 2)
            {
                if (timeplaySound <= 0f)
                {
                    mAudioSource.Play();
                    timeplaySound = 0.12f;
                }
            }
            else
            {
                if (typeBull == 8)
                {
                    if (timeplaySound <= 0f)
                    {
                        timeplaySound = 0.651f;
                        mAudioSource.Play();
                    }
                }
                else
                {
                    mAudioSource.Play();
                }
            }
        }
        switch (typeBull)
        {
            case 0:
                if (super)
                {
                    FireRed(13);
                }
                else
                {
                    FireRed(levelBull);
                }
                break;
            case 1:
                if (super)
                {
                    FireGreen(13);
                }
                else
                {
                    FireGreen(levelBull);
                }
                break;
            case 2:
                if (super)
                {
                    FireYellow(13);
                }
                else
                {
                    FireYellow(levelBull);
                }
                break;
            case 3:
                if (super)
                {
                    FireBull4(13);
                }
                else
                {
                    FireBull4(levelBull);
                }
                break;
            case 4:
                if (super)
                {
                    FireLaze(dmgLaze, true);
                }
                else
                {
                    FireLaze(dmgLaze, false);
                }
                break;
            case 5:
                if (super)
                {
                    FireBull6(13);
                }
                else
                {
                    FireBull6(levelBull);
                }
                break;
            case 6:
                if (super)
                {
                    FireBull7(13);
                }
                else
                {
                    FireBull7(levelBull);
                }
                break;
            case 7:
                if (super)
                {
                    FireBull8(13);
                }
                else
                {
                    FireBull8(levelBull);
                }
                break;
            case 8:
                if (super)
                {
                    FireBull9(13);
                }
                else
                {
                    FireBull9(levelBull);
                }
                break;
            case 9:
                {
                    // Weapon 9 fires nothing while its ship controller disallows attack, though
                    // Shoot still resets its cadence timer.
                    if (!Player.Instance.ship10Controller.isAllowAttack)
                    {
                        return;
                    }
                    if (super)
                    {
                        FireBull10(13);
                        FireLazeBull10(dmgLaze10, true);
                    }
                    else
                    {
                        FireBull10(levelBull);
                        FireLazeBull10(dmgLaze10, false);
                    }
                    break;
                }
        }
    }

	/// <summary>
	/// Fires two side bullets 0.38 units out and 0.5 above the ship (0.7 − 0.2). At most one pair
	/// fires per cooldown: checkFire blocks further calls until EndSub runs 0.8 − 0.05 × level
	/// seconds later, which is 0.35 s at level 9 and 0.15 s at level 13. Both shots deal level + 1,
	/// and only the right one takes the 1.5 skin multiplier and its id swap.
	/// </summary>
	private void FireSub8(int level)
	{
		if( checkFire == false ) {
			Vector3 posCentre = mTransform.position;
			posCentre.y += 0.7f;
			Vector3 posLeft = posCentre;
			posLeft.x -= 0.38f;
			posLeft.y -= 0.2f;
			Vector3 posRight = posCentre;
			posRight.x += 0.38f;
			posRight.y -= 0.2f;
			var dmg = 1f;
			int typeBullet = 23;
			int pushback = DECREASE_DAMAGE_AFTER_HIT_ENEMY;
			if (ItemManager.indexSkinSpaceship8 == 2) {
				dmg = 1.5f;
				typeBullet = 64;
				pushback = 100;
			}
			FireBull6(posRight, (level + 1) * dmg, 30f, typeBullet, 8, pushback);
			FireBull6(posLeft, level + 1, 30f, typeBullet, 8, DECREASE_DAMAGE_AFTER_HIT_ENEMY);
			checkFire = true;
			Invoke("EndSub", 0.8f - level * 0.05f);
		}
	}

	private void EndSub()
	{
		checkFire = false;
	}

	/// <summary>
	/// Every weapon-8 shot fires the main bolt; rockets and the spread fire only when their own
	/// timers run out, and the shield-bomb loop is started if it is not yet running.
	/// </summary>
	private void FireBull9(int level)
	{
		Vector3 posFire = mTransform.position;
		posFire.y += 0.7f;
		FireBull9Main(level);
		FireSubAimBull9(posFire);
		FireSubBullet9(posFire, level);
		FireSheildBomb();
	}
	
	/// <summary>
	/// Four rockets spawn 1 unit to each side: two level with posFire at ±30° and two 1 unit lower
	/// at ±120°, each given the target from getDirLeft or getDirRight, which may be null. Timing
	/// and damage read levelBull, so super's level 13 does not change the rocket rate or damage.
	/// </summary>
	private void FireSubAimBull9(Vector3 posFire)
	{
		if (secSubAimBulet9 > bullet9SubArmDuration[levelBull])
		{
			Vector3 posLeft = posFire;
			posLeft.x -= 1f;
			posLeft.y += 0f;
			Vector3 posRight = posFire;
			posRight.x += 1f;
			posRight.y += 0f;
			FireAimBull9(posLeft, bullet9RocketDamage[levelBull], 30f, getDirLeft());
			FireAimBull9(posRight, bullet9RocketDamage[levelBull], -30f, getDirRight());
			Vector3 posLowerLeft = posFire;
			posLowerLeft.x -= 1f;
			posLowerLeft.y -= 1f;
			Vector3 posLowerRight = posFire;
			posLowerRight.x += 1f;
			posLowerRight.y -= 1f;
			FireAimBull9(posLowerLeft, bullet9RocketDamage[levelBull], 120f, getDirLeft());
			FireAimBull9(posLowerRight, bullet9RocketDamage[levelBull], -120f, getDirRight());
			secSubAimBulet9 = 0f;
		}
	}
	
	/// <summary>
	/// Each skill level adds 8%: damage 3 at skill 2 becomes 3 + 2 × 10 × 3 / 100 × 0.8 = 3.48.
	/// </summary>
	private void FireAimBull9(Vector3 posFire, float damage, float rot, Transform dir)
	{
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(9), 0);
		BulletController bul = PoolUtils.Spawn<BulletController>("Rocket", posFire, Quaternion.Euler(0f, 0f, rot));
		damage += numUpSkill * 10 * damage / 100f * 0.8f;
		bul.setBulletRocket(damage, 10, dir, DECREASE_DAMAGE_AFTER_HIT_ENEMY, 5);
	}

	/// <summary>
	/// Called on every weapon-8 shot; the flag lets only the first call start the loop.
	/// </summary>
	private void FireSheildBomb() {
		if( isFireSheildStart == false ) {
			isFireSheildStart = true;
			if( bull9FireShieldCoroutine != null ) {
				StopCoroutine(bull9FireShieldCoroutine);
			}
			bull9FireShieldCoroutine = StartCoroutine(IFireSheildBomb());
		}
	}

	/// <summary>
	/// Runs while the flag is set and the weapon is 8. Each pass spawns a slow bomb with a fireball
	/// effect parented to it, hides the shield and disables its collider, and schedules the warning
	/// so the shield returns delayBeforeFireShield seconds before the next bomb. It then waits
	/// 12–19 s. On exit it turns the shield off and cancels any pending warning.
	/// </summary>
	IEnumerator IFireSheildBomb() {
		while(isFireSheildStart == true && typeBull == 8) {
			if( typeBull != 8 ) {
				isFireSheildStart = false;
			}
			int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(9), 0);
			Vector3 posFire = mTransform.position;
			posFire.y += 1f;
			
			BulletController bul = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.identity);
			var fireBall = PoolUtils.Spawn<FireBallParticle>("fireball", posFire, Quaternion.identity);
			player.ActiveShieldBomb(false);
			sheildCollider.enabled = false;
			fireBall.transform.parent = bul.RefTransform;
			var damage = 0.5f;
			var speed = 4f;
			var type = 31;

			// Skill 5 gives 0.5 + 5 × 10 × 0.5 / 100 × 0.8 = 0.7.
			damage += numUpSkill * 10 * damage / 100 * 0.8f;
			
			if (GameManager.Instance.GetGameMode() == GamePlayMode.BossWorld) {
				bul.setBull(39, 9, damage, speed, null, type, levelBull, 0.000001f, 10, 0);
			} else {
				bul.setBull(39, 9, damage, speed, null, type, levelBull, 3, 10, 0);
			}
			// The integer Random.Range excludes its max, so the wait is a whole 12 to 19 seconds.
			var interval = Random.Range(12, 20);
			// Cancelling first keeps two warnings from stacking when an earlier one is still
			// pending.
			CancelInvoke("PreparceShieldEffect");
			Invoke("PreparceShieldEffect", interval - delayBeforeFireShield);
			yield return new WaitForSeconds(interval);
		}

		sheildCollider.enabled = false;
		player.ActiveShieldBomb(false);
		CancelInvoke("PreparceShieldEffect");
		yield break;
	}

	/// <summary>
	/// Shows the warning effect and turns on the shield visual and collider, which stay on until
	/// the next bomb turns them off.
	/// </summary>
	private void PreparceShieldEffect() {
		preparceShieldEffect.Play();
		player.ActiveShieldBomb(true);
		sheildCollider.enabled = true;
	}

	/// <summary>
	/// Weapon 7 activates the player's shield on each shot and fires straight bullets in a V that
	/// widens with level, from 1 bullet at level 0 to 7 at level 13 (speed 60). It then calls
	/// FireSub8, whose own cooldown decides whether a side pair goes out.
	/// </summary>
	private void FireBull8(int level)
	{
		Player.Instance.ActiveShield();
		Vector3 posFire = mTransform.position;
		switch (level)
		{
		case 0:
			FireBull8(posFire, 1.9f, 20f);
			FireSub8(level);
			break;
		case 1:
			FireBull8(posFire + new Vector3(0.05f, 0f, 0f), 1.9f, 25f);
			FireBull8(posFire + new Vector3(-0.05f, 0f, 0f), 1.9f, 25f);
			FireSub8(level);
			break;
		case 2:
			FireBull8(posFire, 1.5f, 25f);
			FireBull8(posFire + new Vector3(0.1f, -0.15f, 0f), 1.5f, 25f);
			FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0f), 2f, 25f);
			FireSub8(level);
			break;
		case 3:
			FireBull8(posFire, 2.5f, 30f);
			FireBull8(posFire + new Vector3(0.1f, -0.15f, 0f), 2.5f, 30f);
			FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0f), 2.5f, 30f);
			FireSub8(level);
			break;
		case 4:
			FireBull8(posFire, 3f, 30f);
			FireBull8(posFire + new Vector3(0.1f, -0.15f, 0f), 4f, 30f);
			FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0f), 3f, 30f);
			FireSub8(level);
			break;
		case 5:
			FireBull8(posFire + new Vector3(0.05f, 0f, 0f), 3f, 35f);
			FireBull8(posFire + new Vector3(-0.05f, 0f, 0f), 3f, 35f);
			FireBull8(posFire + new Vector3(0.15f, -0.15f, 0f), 3f, 35f);
			FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0f), 3f, 35f);
			FireSub8(level);
			break;
		case 6:
			FireBull8(posFire + new Vector3(0.05f, 0f, 0f), 3.5f, 35f);
			FireBull8(posFire + new Vector3(-0.05f, 0f, 0f), 3.5f, 35f);
			FireBull8(posFire + new Vector3(0.15f, -0.15f, 0f), 3.5f, 35f);
			FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0f), 3.5f, 35f);
			FireSub8(level);
			break;
		case 7:
			FireBull8(posFire + new Vector3(0.05f, 0f, 0f), 4f, 35f);
			FireBull8(posFire + new Vector3(-0.05f, 0f, 0f), 4f, 35f);
			FireBull8(posFire + new Vector3(0.15f, -0.15f, 0f), 4f, 35f);
			FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0f), 4f, 35f);
			FireSub8(level);
			break;
		case 8:
			FireBull8(posFire, 4f, 40f);
			FireBull8(posFire + new Vector3(0.1f, -0.15f, 0f), 4f, 40f);
			FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0f), 4f, 40f);
			FireBull8(posFire + new Vector3(0.2f, -0.3f, 0f), 4f, 40f);
			FireBull8(posFire + new Vector3(-0.2f, -0.3f, 0f), 2f, 40f);
			FireSub8(level);
			break;
		case 9:
			FireBull8(posFire, 3.5f, 40f);
			FireBull8(posFire + new Vector3(0.1f, -0.15f, 0f), 4f, 40f);
			FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0f), 4f, 40f);
			FireBull8(posFire + new Vector3(0.2f, -0.3f, 0f), 4f, 40f);
			FireBull8(posFire + new Vector3(-0.2f, -0.3f, 0f), 4f, 40f);
			FireSub8(level);
			break;
		case 10:
			FireBull8(posFire + new Vector3(0.05f, 0f, 0f), 3f, 45f);
			FireBull8(posFire + new Vector3(-0.05f, 0f, 0f), 3f, 45f);
			FireBull8(posFire + new Vector3(0.15f, -0.15f, 0f), 3f, 45f);
			FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0f), 3f, 45f);
			FireBull8(posFire + new Vector3(0.25f, -0.3f, 0f), 3.4f, 45f);
			FireBull8(posFire + new Vector3(-0.25f, -0.3f, 0f), 3.4f, 45f);
			FireSub8(level);
			break;
		case 11:
			FireBull8(posFire + new Vector3(0.05f, 0f, 0f), 3f, 45f);
			FireBull8(posFire + new Vector3(-0.05f, 0f, 0f), 3f, 45f);
			FireBull8(posFire + new Vector3(0.15f, -0.15f, 0f), 3f, 45f);
			FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0f), 3f, 45f);
			FireBull8(posFire + new Vector3(0.25f, -0.3f, 0f), 3f, 45f);
			FireBull8(posFire + new Vector3(-0.25f, -0.3f, 0f), 4f, 45f);
			FireSub8(level);
			break;
		case 12:
			FireBull8(posFire + new Vector3(0.05f, 0f, 0f), 3.5f, 45f);
			FireBull8(posFire + new Vector3(-0.05f, 0f, 0f), 3.5f, 45f);
			FireBull8(posFire + new Vector3(0.15f, -0.15f, 0f), 3.5f, 45f);
			FireBull8(posFire + new Vector3(-0.15f, -0.15f, 0f), 3.5f, 45f);
			FireBull8(posFire + new Vector3(0.25f, -0.3f, 0f), 4f, 45f);
			FireBull8(posFire + new Vector3(-0.25f, -0.3f, 0f), 4f, 45f);
			FireSub8(level);
			break;
		case 13:
			FireBull8(posFire, 4f, 60f);
			FireBull8(posFire + new Vector3(0.1f, -0.15f, 0f), 4f, 60f);
			FireBull8(posFire + new Vector3(-0.1f, -0.15f, 0f), 4f, 60f);
			FireBull8(posFire + new Vector3(0.2f, -0.3f, 0f), 4f, 60f);
			FireBull8(posFire + new Vector3(-0.2f, -0.3f, 0f), 5f, 60f);
			FireBull8(posFire + new Vector3(0.3f, -0.45f, 0f), 5f, 60f);
			FireBull8(posFire + new Vector3(-0.3f, -0.45f, 0f), 5f, 60f);
			FireSub8(level);
			break;
		}
	}

	private IEnumerator Shooting8(Vector3 posFire, float dmg, float speed)
	{
		yield return new WaitForSeconds(0f);
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(8), 0);
		BulletController bul = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.identity);
		dmg += numUpSkill * 10 * dmg / 100f * 0.8f;
		bul.setBull(22, 8, dmg, speed, null, DECREASE_DAMAGE_AFTER_HIT_ENEMY);
	}

	/// <summary>
	/// Skill adds 8% per level, then skin 2 multiplies by 1.4 and swaps the sprite and last
	/// argument; dmg 3 at skill 0 with skin 2 gives 4.2.
	/// </summary>
	private void FireBull8(Vector3 posFire, float dmg, float speed)
	{
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(8), 0);
		float boost = 1f;
		int typeBullet = 22;
		int pushBack = DECREASE_DAMAGE_AFTER_HIT_ENEMY;
		if (ItemManager.indexSkinSpaceship8 == 2) {
			boost = 1.4f;
			typeBullet = 63;
			pushBack = 100;
		}
		BulletController bul = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.identity);
		dmg += numUpSkill * 10 * dmg / 100f * 0.8f;
		bul.setBull(typeBullet, 8, dmg * boost, speed, null, pushBack);
	}

	/// <summary>
	/// The delay spreads one volley over time. The angle is an integer from −(4 + level / 3) up to
	/// but excluding 4 + level / 3, so level 9 gives −7..6 degrees.
	/// </summary>
	private IEnumerator Shooting7(Vector3 posFire, float dmg, float speed, float timedelay, int type)
	{

		yield return new WaitForSeconds(timedelay);
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(type), 0);

		BulletController bullet7 = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(0f, 0f, Random.Range(-4 - levelBull / 3, 4 + levelBull / 3)));
		dmg += numUpSkill * 10 * dmg / 100f * 0.8f;

		int indexSkinL7 = ItemManager.indexSkinSpaceship7;
		var addlifesteal = 0;
		// Skin 2 adds 50% on top of the skill bonus.
		if (indexSkinL7 == 2)
		{
			dmg += dmg * 0.5f;
			addlifesteal = 21;
		}
		if (type == 7) {
			bullet7.setBullet( dmg, speed, null, 20, 15 );
		} else {
			bullet7.setBull(indexSkinL7 == 0 ? 22 : 22 + addlifesteal, 8, dmg, speed, null, DECREASE_DAMAGE_AFTER_HIT_ENEMY);
		}
	}

	/// <summary>
	/// Each call starts its own coroutine, so a volley of n calls yields n bullets with separate
	/// random delays.
	/// </summary>
	private void FireBull7(Vector3 posFire, float dmg, float speed, float timedelay, int type = 7)
	{
		StartCoroutine(Shooting7(posFire, dmg, speed, timedelay, type));
	}

	/// <summary>
	/// Fires only while secCD is at or below 0, the short window Update opens each cycle. Damage
	/// gains 8% per skill level, and the bullet comes from the BullPlayerNew2 pool with the target
	/// transform.
	/// </summary>
	private void FireAimBull7(Vector3 posFire, float damage, float rot, Transform dir, float speed = 10f)
	{
		if (secCD > 0f)
		{
			return;
		}
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(7), 0);
		BulletController bul = PoolUtils.Spawn<BulletController>("BullPlayerNew2", posFire, Quaternion.Euler(0f, 0f, rot));
		damage += numUpSkill * 10 * damage / 100f * 0.8f;
		int indexSkinL7 = ItemManager.indexSkinSpaceship7;

		if (indexSkinL7 == 2)
		{
			damage += damage * 0.5f;
		}
		bul.setBullet(damage, 10, dir, 21, 15);
	}

	/// <summary>
	/// Uses the same secCD window as FireAimBull7 and fires straight up with no rotation.
	/// </summary>
	private void FireSubBull7Skill(Vector3 posFire, float damage, float speed = 10f)
	{
		if ( secCD > 0f )
		{
			return;
		}
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(7), 0);
		BulletController bul = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(0f, 0f, 0f));
		damage += numUpSkill * 10 * damage / 100f * 0.8f;

		int indexSkinL7 = ItemManager.indexSkinSpaceship7;
		if (indexSkinL7 == 1)
		{
			damage += damage * 0.5f;
			damage *= 0.5f;
		}
		bul.setBull (44, 0, damage, speed);
	}

	/// <summary>
	/// Weapon 6 fires a main volley from 1.3 above the ship, from 1 bullet at level 0 to 9 at level
	/// 13, each delayed 0–0.1 s. The side pair differs by skin: skin 2 fires straight skill shots
	/// from 0.6 out and 0.8 up; other skins fire targeted shots at ±90° from 0.5 out and 1.1 up,
	/// with damage rising from 1 to 8.
	/// </summary>
	private void FireBull7(int level)
	{
		Vector3 posFire = mTransform.position;
		posFire.y += 1.3f;
		Vector3 fromPosL = posFire;
		if (ItemManager.indexSkinSpaceship7 == 2)
		{
			fromPosL.x -= 0.6f;
			fromPosL.y += -0.5f;
		}
		else
		{
			fromPosL.x -= 0.5f;
			fromPosL.y -= 0.2f;
		}
		Vector3 fromPosR = posFire;
		if (ItemManager.indexSkinSpaceship7 == 2)
		{
			fromPosR.x += 0.6f;
			fromPosR.y += -0.5f;
		}
		else
		{
			fromPosR.x += 0.5f;
			fromPosR.y -= 0.2f;
		}
		switch (level)
		{
		case 0:
			FireBull7(posFire, 1.6f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 1f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 1f, -90f, getDirRight(), 10f);
			}
			break;
		case 1:
			FireBull7(posFire, 1.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 1.6f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 2f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 2f, -90f, getDirRight(), 10f);
			}
			break;
		case 2:
			FireBull7(posFire, 1.5f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 1.5f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 1.5f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 3f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 3f, -90f, getDirRight(), 10f);
			}
			break;
		case 3:
			FireBull7(posFire, 1.5f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 1.5f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 1.5f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 1.5f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 4f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 4f, -90f, getDirRight(), 10f);
			}
			break;
		case 4:
			FireBull7(posFire, 2.25f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.25f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.25f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.25f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 5f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 5f, -90f, getDirRight(), 10f);
			}
			break;
		case 5:
			FireBull7(posFire, 2.2f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.2f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.2f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.2f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.2f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 6f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 6f, -90f, getDirRight(), 10f);
			}
			break;
		case 6:
			FireBull7(posFire, 2.5f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.5f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.5f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.5f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.5f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 6f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 6f, -90f, getDirRight(), 10f);
			}
			break;
		case 7:
			FireBull7(posFire, 2.3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.3f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 6f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 6f, -90f, getDirRight(), 10f);
			}
			break;
		case 8:
			FireBull7(posFire, 2.7f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.7f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.7f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.7f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.7f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.7f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 6f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 6f, -90f, getDirRight(), 10f);
			}
			break;
		case 9:
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 6f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 6f, -90f, getDirRight(), 10f);
			}
			break;
		case 10:
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.6f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 6f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 6f, -90f, getDirRight(), 10f);
			}
			break;
		case 11:
			FireBull7(posFire, 2.8f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.8f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.8f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.8f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.8f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.8f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 2.8f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 7f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 7f, -90f, getDirRight(), 10f);
			}
			break;
		case 12:
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 8f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 8f, -90f, getDirRight(), 10f);
			}
			break;
		case 13:
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			FireBull7(posFire, 3f, 30f, Random.Range(0f, 0.1f));
			if (ItemManager.indexSkinSpaceship7 == 2)
			{
				FireTwoSubBullet7(fromPosL, fromPosR, level);
			}
			else
			{
				FireAimBull7(fromPosL, 8f, 90f, getDirLeft(), 10f);
				FireAimBull7(fromPosR, 8f, -90f, getDirRight(), 10f);
			}
			break;
		}
	}

	/// <summary>
	/// Fires one straight skill bullet from each side point at damage 1 and speed 30.
	/// </summary>
	private void FireTwoSubBullet7(Vector3 posFireMiniL, Vector3 posFireMiniR, int level)
	{
		FireSubBull7Skill(posFireMiniL, 1f, 30f);
		FireSubBull7Skill(posFireMiniR, 1f, 30f);
	}

	/// <summary>
	/// Weapon 5 fires two side bullets 0.52 units out and 0.7 up, plus a stronger centre bullet.
	/// The side sprite steps up at levels 4 and 8 and the centre sprite at levels 3, 6 and 9; skin
	/// 1 swaps in another sprite set. The centre's last argument rises from 1 to 13 and is 16 at
	/// level 13.
	/// </summary>
	private void FireBull6(int level)
	{
		Vector3 posFire = mTransform.position;
		posFire.y += 0.7f;
		Vector3 posLeft = posFire;
		posLeft.x -= 0.52f;
		Vector3 posRight = posFire;
		posRight.x += 0.52f;
		int type = 16;
		int type2 = 17;
		int type3 = 18;
		int type4 = 11;
		int type5 = 12;
		int type6 = 13;
		int type7 = 14;
		if (ItemManager.indexSkinSpaceship6 == 1)
		{
			type = 65;
			type2 = 66;
			type3 = 67;
			type4 = 68;
			type5 = 69;
			type6 = 70;
			type7 = 71;
		}
		switch (level)
		{
		case 0:
			FireBull6(posRight, 0.5f, 10f, type, 7, 0);
			FireBull6(posLeft, 0.5f, 10f, type, 7, 0);
			FireBull6(posFire, 1f, 20f, type4, 6, 1);
			break;
		case 1:
			FireBull6(posRight, 1f, 10f, type, 7, 0);
			FireBull6(posLeft, 1f, 10f, type, 7, 0);
			FireBull6(posFire, 2f, 20f, type4, 6, 2);
			break;
		case 2:
			FireBull6(posRight, 1.5f, 10f, type, 7, 0);
			FireBull6(posLeft, 1.5f, 10f, type, 7, 0);
			FireBull6(posFire, 3f, 20f, type4, 6, 3);
			break;
		case 3:
			FireBull6(posRight, 2f, 15f, type, 7, 0);
			FireBull6(posLeft, 2f, 15f, type, 7, 0);
			FireBull6(posFire, 4f, 25f, type5, 6, 4);
			break;
		case 4:
			FireBull6(posRight, 2.5f, 15f, type2, 7, 0);
			FireBull6(posLeft, 2.5f, 15f, type2, 7, 0);
			FireBull6(posFire, 5f, 25f, type5, 6, 5);
			break;
		case 5:
			FireBull6(posRight, 2.5f, 15f, type2, 7, 0);
			FireBull6(posLeft, 2.5f, 15f, type2, 7, 0);
			FireBull6(posFire, 6f, 25f, type5, 6, 6);
			break;
		case 6:
			FireBull6(posRight, 2.5f, 20f, type2, 7, 0);
			FireBull6(posLeft, 2.5f, 20f, type2, 7, 0);
			FireBull6(posFire, 7f, 25f, type6, 6, 7);
			break;
		case 7:
			FireBull6(posRight, 2.5f, 20f, type2, 7, 0);
			FireBull6(posLeft, 2.5f, 20f, type2, 7, 0);
			FireBull6(posFire, 7.5f, 25f, type6, 6, 8);
			break;
		case 8:
			FireBull6(posRight, 2.5f, 20f, type3, 7, 0);
			FireBull6(posLeft, 2.5f, 20f, type3, 7, 0);
			FireBull6(posFire, 8f, 25f, type6, 6, 9);
			break;
		case 9:
			FireBull6(posRight, 3f, 25f, type3, 7, 0);
			FireBull6(posLeft, 3f, 25f, type3, 7, 0);
			FireBull6(posFire, 8f, 30f, type7, 6, 10);
			break;
		case 10:
			FireBull6(posRight, 3f, 25f, type3, 7, 0);
			FireBull6(posLeft, 3f, 25f, type3, 7, 0);
			FireBull6(posFire, 8.5f, 30f, type7, 6, 11);
			break;
		case 11:
			FireBull6(posRight, 3.5f, 25f, type3, 7, 0);
			FireBull6(posLeft, 3.5f, 25f, type3, 7, 0);
			FireBull6(posFire, 8.5f, 30f, type7, 6, 12);
			break;
		case 12:
			FireBull6(posRight, 3.5f, 30f, type3, 7, 0);
			FireBull6(posLeft, 3.5f, 30f, type3, 7, 0);
			FireBull6(posFire, 9f, 30f, type7, 6, 13);
			break;
		case 13:
			FireBull6(posRight, 4f, 40f, type3, 7, 0);
			FireBull6(posLeft, 4f, 40f, type3, 7, 0);
			FireBull6(posFire, 12f, 40f, type7, 6, 16);
			break;
		}
	}

	/// <summary>
	/// The local chosen here is 8 below level 5, 10 for levels 5–9 and 11 above 9. The call passes
	/// it as the box argument, with the sprite fixed at 41 and the type at 35. At level 0 the
	/// damages are 2.05 and 1.364 × 0.55 ≈ 0.750, and the beam visual turns on only at level 13.
	/// </summary>
	private void FireBull9Main(int level)
	{
		Vector3 posFire = mTransform.position;
		posFire.y += 0.7f;
		int img = 8;
		if (level >= 5)
		{
			img = 10;
		}
		if (level > 9)
		{
			img = 11;
		}
		FireBull9Main(posFire, bullet9MainDamage[level], bullet9MainDamageForEnemy[level] * MAIN_DAMAGE_DECREASE_RATIO, 15f, 41, img, 35);
		
		player.SetLevelLaze9(level == 13);
	}
	
	/// <summary>
	/// Even indices aim −45..−1 degrees and odd ones 0..44, at integer speeds 15–19; level 6 fires
	/// 8 bullets, four each way, every 4.4 s.
	/// </summary>
	private void FireSubBullet9(Vector3 posFire, int level)
	{
		if (secSubBulet9 > bullet9SubDuration[level])
		{
			for (int i = 0; i < maxSubBullet[level]; i++)
			{
				FireBull9Rotate(posFire, (i % 2 == 0) ? Random.Range(-45, 0) : Random.Range(0, 45), 1f, Random.Range(15, 20));
			}
			secSubBulet9 = 0f;
		}
	}

	/// <summary>
	/// Both damage values gain 8% per skill level; parenting the bullet to the ship makes it move
	/// with the ship.
	/// </summary>
	private void FireBull9Main(Vector3 posFire, float dmg, float dmgPerEnemy, float speed, int img = 41, int box = 7, int type = 35)
	{
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(9), 0);
		BulletController bullet = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(0f, 0f, 0f));
		dmg += numUpSkill * 10 * dmg / 100f * 0.8f;
		dmgPerEnemy += numUpSkill * 10 * dmgPerEnemy / 100f * 0.8f;

		bullet.setBull(img, box, dmg, speed, null, type, levelBull, 0f, 0f, dmgPerEnemy );
		bullet.RefTransform.parent = mTransform;
	}

	/// <summary>
	/// The upgrade comes from PowerUpShip1 at 9% per level, and every spread bullet uses sprite 40
	/// with box 0.
	/// </summary>
	private void FireBull9Rotate(Vector3 posFire, float rot, float dmg = 1f, float speed = 14f)
	{
		int upgradeLevel = PlayerPrefs.GetInt("PowerUpShip" + 1, 0);
		BulletController bulletController = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0f, 0f, rot)));
		float damage = dmg;
		damage += dmg * UPGRADE_DAMAGE_PERCENTAGE * upgradeLevel / 100f;
		bulletController.setBull(40, 0, damage, speed);
	}

	/// <summary>
	/// Skill adds 8% per level, then skin 1 multiplies by 1.3; dmg 8 at skill 0 with skin 1 gives
	/// 10.4.
	/// </summary>
	private void FireBull6(Vector3 posFire, float dmg, float speed, int img = 11, int box = 6, int type = 1)
	{
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(6), 0);
		BulletController bulletController = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
		dmg += numUpSkill * 10 * dmg / 100f * 0.8f;
		float boost = 1;
		if(ItemManager.indexSkinSpaceship6 == 1) {
			boost = 1.3f;
		}
		bulletController.setBull(img, box, dmg * boost, speed, null, type);
	}

	/// <summary>
	/// Weapon 3 fires one heavy centre bullet (type 6–9, damage 1–5, or 11 at level 13) plus
	/// targeted side bullets. The side count goes 0 at levels 0–1, 2 at 2–5, 4 at 6–8, 6 at 9–10, 8
	/// at 11–12 and 10 at 13, fanning out to ±60°.
	/// </summary>
	private void FireBull4(int level)
	{
		Vector3 posFire = mTransform.position;
		posFire.y += 0.7f;
		switch (level)
		{
		case 0:
			FireBull4(posFire, 0f, 6, 1f, 40f);
			break;
		case 1:
			FireBull4(posFire, 0f, 7, 2f, 40f);
			break;
		case 2:
			FireBull4(posFire, 0f, 6, 1f, 40f);
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 15f, getDirLeft());
			break;
		case 3:
			FireBull4(posFire, 0f, 7, 2f, 40f);
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 15f, getDirLeft());
			break;
		case 4:
			FireBull4(posFire, 0f, 8, 3f, 40f);
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 15f, getDirLeft());
			break;
		case 5:
			FireBull4(posFire, 0f, 9, 4f, 40f);
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 15f, getDirLeft());
			break;
		case 6:
			FireBull4(posFire, 0f, 8, 3f, 40f);
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 15f, getDirLeft());
			FireAim(posFire + new Vector3(0.7f, 0f, 0f), -30f, getDirRight());
			FireAim(posFire + new Vector3(-0.7f, 0f, 0f), 30f, getDirLeft());
			break;
		case 7:
			FireBull4(posFire, 0f, 9, 4f, 40f);
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 15f, getDirLeft());
			FireAim(posFire + new Vector3(0.7f, 0f, 0f), -30f, getDirRight());
			FireAim(posFire + new Vector3(-0.7f, 0f, 0f), 30f, getDirLeft());
			break;
		case 8:
			FireBull4(posFire, 0f, 9, 5f, 40f);
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 15f, getDirLeft());
			FireAim(posFire + new Vector3(0.7f, 0f, 0f), -30f, getDirRight());
			FireAim(posFire + new Vector3(-0.7f, 0f, 0f), 30f, getDirLeft());
			break;
		case 9:
			FireBull4(posFire, 0f, 8, 4f, 40f);
			FireAim(posFire + new Vector3(0.6f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.6f, 0f, 0f), 15f, getDirLeft());
			FireAim(posFire + new Vector3(0.7f, 0f, 0f), -30f, getDirRight());
			FireAim(posFire + new Vector3(-0.7f, 0f, 0f), 30f, getDirLeft());
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -5f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 5f, getDirLeft());
			break;
		case 10:
			FireBull4(posFire, 0f, 9, 5f, 40f);
			FireAim(posFire + new Vector3(0.6f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.6f, 0f, 0f), 15f, getDirLeft());
			FireAim(posFire + new Vector3(0.7f, 0f, 0f), -30f, getDirRight());
			FireAim(posFire + new Vector3(-0.7f, 0f, 0f), 30f, getDirLeft());
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -5f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 5f, getDirLeft());
			break;
		case 11:
			FireBull4(posFire, 0f, 8, 4f, 40f);
			FireAim(posFire + new Vector3(0.6f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.6f, 0f, 0f), 15f, getDirLeft());
			FireAim(posFire + new Vector3(0.7f, 0f, 0f), -30f, getDirRight());
			FireAim(posFire + new Vector3(-0.7f, 0f, 0f), 30f, getDirLeft());
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -5f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 5f, getDirLeft());
			FireAim(posFire + new Vector3(0.8f, 0f, 0f), -45f, getDirRight());
			FireAim(posFire + new Vector3(-0.8f, 0f, 0f), 45f, getDirLeft());
			break;
		case 12:
			FireBull4(posFire, 0f, 9, 5f, 40f);
			FireAim(posFire + new Vector3(0.6f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.6f, 0f, 0f), 15f, getDirLeft());
			FireAim(posFire + new Vector3(0.7f, 0f, 0f), -30f, getDirRight());
			FireAim(posFire + new Vector3(-0.7f, 0f, 0f), 30f, getDirLeft());
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -5f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 5f, getDirLeft());
			FireAim(posFire + new Vector3(0.8f, 0f, 0f), -45f, getDirRight());
			FireAim(posFire + new Vector3(-0.8f, 0f, 0f), 45f, getDirLeft());
			break;
		case 13:
			FireBull4(posFire, 0f, 9, 11f, 40f);
			FireAim(posFire + new Vector3(0.6f, 0f, 0f), -15f, getDirRight());
			FireAim(posFire + new Vector3(-0.6f, 0f, 0f), 15f, getDirLeft());
			FireAim(posFire + new Vector3(0.7f, 0f, 0f), -30f, getDirRight());
			FireAim(posFire + new Vector3(-0.7f, 0f, 0f), 30f, getDirLeft());
			FireAim(posFire + new Vector3(0.5f, 0f, 0f), -5f, getDirRight());
			FireAim(posFire + new Vector3(-0.5f, 0f, 0f), 5f, getDirLeft());
			FireAim(posFire + new Vector3(0.8f, 0f, 0f), -45f, getDirRight());
			FireAim(posFire + new Vector3(-0.8f, 0f, 0f), 45f, getDirLeft());
			FireAim(posFire + new Vector3(0.8f, 0f, 0f), -60f, getDirRight());
			FireAim(posFire + new Vector3(-0.8f, 0f, 0f), 60f, getDirLeft());
			break;
		}
	}

	/// <summary>
	/// 1 + numUpSkill / 10 uses integer division, so skill 0–9 gives 1 and 10–19 gives 2. Skin 1
	/// multiplies this by 1.5 and skin 2 by 2, and the sprite is 10, plus 28 or 39 for those skins.
	/// </summary>
	private void FireAim(Vector3 posFire, float rot, Transform dir)
	{
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(4), 0);
		BulletController bulletController = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0f, 0f, rot)));
		float damage = 1 + numUpSkill / 10;
		int skin = ItemManager.indexSkinSpaceship4;
		int baseType = 10;
		int skinTypeOffset = 0;
		if (ItemManager.indexSkinSpaceship4 == 1)
		{
			damage += 0.5f * damage;
			skinTypeOffset = 28;
		}
		if (ItemManager.indexSkinSpaceship4 == 2)
		{
			damage += damage * 1f;
			skinTypeOffset = 39;
		}
		bulletController.setBull((skin == 0) ? baseType : (baseType + skinTypeOffset), 3, damage, 15f, dir);
	}

	/// <summary>
	/// Skill adds 8% per level, and skin 1 or 2 adds 50% or 100% of the base dmg. The box is (type
	/// − 5) / 2 in integers: 6 gives 0, 7 and 8 give 1, 9 gives 2. The bullet speed is set to 23
	/// here.
	/// </summary>
	private void FireBull4(Vector3 posFire, float rot, int type, float dmg, float speed)
	{
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(4), 0);
		BulletController bulletController = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0f, 0f, rot)));
		float damage = dmg;
		damage += numUpSkill * 10 * dmg / 100f * 0.8f;
		int skin = ItemManager.indexSkinSpaceship4;
		int skinTypeOffset = 0;
		if (ItemManager.indexSkinSpaceship4 == 1)
		{
			damage += 0.5f * dmg;
			skinTypeOffset = 28;
		}
		if (ItemManager.indexSkinSpaceship4 == 2)
		{
			damage += dmg;
			skinTypeOffset = 39;
		}
		bulletController.setBull((skin == 0) ? type : (type + skinTypeOffset), (type - 5) / 2, damage, 23f);
	}

	/// <summary>
	/// Wide circle cast (radius 7.2) from one unit to the right, moving up 12.8 units; it returns
	/// the first hit's transform, or null when nothing on maskCheck is in reach, and callers pass
	/// that null on.
	/// </summary>
	private Transform getDirRight()
	{
		RaycastHit2D hit = Physics2D.CircleCast(mTransform.position + Vector3.right, 7.2f, mTransform.up, 12.8f, maskCheck);
		if (hit.collider != null)
		{
			return hit.collider.transform;
		}
		return null;
	}

	/// <summary>
	/// Same cast from one unit to the left.
	/// </summary>
	private Transform getDirLeft()
	{
		RaycastHit2D hit = Physics2D.CircleCast(mTransform.position + Vector3.left, 7.2f, mTransform.up, 12.8f, maskCheck);
		if (hit.collider != null)
		{
			return hit.collider.transform;
		}
		return null;
	}

	/// <summary>
	/// Casts three upward rays: the centre one from 0.5 above the ship and two from 1 above, offset
	/// ±(0.1 + 0.02 × level), which is ±0.3 at level 10. Only one ray applies damage per call,
	/// checked in order centre, then left, then right. Damage is the level entry, or entry 13 in
	/// super; skin 1 adds 70%, PowerUpShip10 adds 9% per level, and the card modifier applies last.
	/// Level 3 with skin 1 at upgrade 2: 4.8 → 8.16 → 9.63.
	/// </summary>
	private void FireLaze(float[] dmgLaze, bool sp = false)
	{
		RaycastHit2D centreHit = Physics2D.Raycast(mTransform.position + Vector3.up / 2f, mTransform.up, 12.8f, maskCheck);
		RaycastHit2D leftHit = Physics2D.Raycast(mTransform.position + new Vector3(-0.1f - 0.02f * levelBull, 1f, 0f), mTransform.up, 12.8f, maskCheck);
		RaycastHit2D rightHit = Physics2D.Raycast(mTransform.position + new Vector3(0.1f + 0.02f * levelBull, 1f, 0f), mTransform.up, 12.8f, maskCheck);
		Player.Instance.SetLevelLaze(false);
		float damage = dmgLaze[levelBull];
		if (sp)
		{
			damage = dmgLaze[13];
		}
		if (ItemManager.indexSkinSpaceship5 == 1)
		{
			damage += damage * 0.7f;
		}
		int upgradeLevel = PlayerPrefs.GetInt("PowerUpShip" + 10, 0);
		damage += UPGRADE_DAMAGE_PERCENTAGE * upgradeLevel * damage / 100f;
		BulletController.CalculateCardDamage(ref damage);
		if (centreHit.collider != null)
		{
			// A collider carrying both an Enemy and a Stone damages both.
			Enemy centreEnemy = centreHit.collider.gameObject.GetComponent<Enemy>();
			Stone centreStone = centreHit.collider.gameObject.GetComponent<Stone>();
			if (centreEnemy != null)
			{
				centreEnemy.TakeDamageByLazer(damage, 0f);
			}
			if (centreStone != null)
			{
				centreStone.TakeDamageByLaser(damage);
			}
		}
		else if (leftHit.collider != null)
		{
			Enemy leftEnemy = leftHit.collider.gameObject.GetComponent<Enemy>();
			Stone leftStone = leftHit.collider.gameObject.GetComponent<Stone>();
			if (leftEnemy != null)
			{
				leftEnemy.TakeDamageByLazer(damage, 0f);
			}
			if (leftStone != null)
			{
				leftStone.TakeDamageByLaser(damage);
			}
		}
		else if (rightHit.collider != null)
		{
			Enemy rightEnemy = rightHit.collider.gameObject.GetComponent<Enemy>();
			Stone rightStone = rightHit.collider.gameObject.GetComponent<Stone>();
			if (rightEnemy != null)
			{
				rightEnemy.TakeDamageByLazer(damage, 0f);
			}
			if (rightStone != null)
			{
				rightStone.TakeDamageByLaser(damage);
			}
		}
	}

	/// <summary>
	/// PowerUpShip3 adds 9% per level, and skin 1 then adds 50% of the already upgraded value: dmg
	/// 1 at upgrade 2 with skin 1 gives 1.18 → 1.77.
	/// </summary>
	private void FireYellow(Vector3 posFire, float dmg, float speed)
	{
		int upgradeLevel = PlayerPrefs.GetInt("PowerUpShip" + 3, 0);
		BulletController bulletController = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
		dmg += UPGRADE_DAMAGE_PERCENTAGE * upgradeLevel * dmg / 100f;
		int skin = ItemManager.indexSkinSpaceship3;
		int type = 5;
		if (skin == 1)
		{
			dmg += dmg * 0.5f;
			type = 42;
		}
		bulletController.setBull(type, 0, dmg, speed);
	}

	/// <summary>
	/// Weapon 2 fires parallel bullets from 0.7 above the ship, from 1 to 7 bullets spread up to
	/// ±0.47 units. Higher levels give some bullets 2 damage and raise the speed from 14 to 28.
	/// </summary>
	private void FireYellow(int level)
	{
		Vector3 firePos = mTransform.position;
		firePos.y += 0.7f;
		if (level == 0)
		{
			FireYellow(firePos, 1f, 14f);
		}
		if (level == 1)
		{
			FireYellow(firePos + new Vector3(-0.1f, 0f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.1f, 0f, 0f), 1f, 14f);
		}
		if (level == 2)
		{
			FireYellow(firePos + new Vector3(0f, 0f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.28f, -0.1f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.28f, -0.1f, 0f), 1f, 14f);
		}
		if (level == 3)
		{
			FireYellow(firePos + new Vector3(0.08f, 0f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.08f, 0f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.28f, -0.1f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.28f, -0.1f, 0f), 1f, 14f);
		}
		if (level == 4)
		{
			FireYellow(firePos + new Vector3(0f, 0.03f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.15f, 0f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.15f, 0f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.28f, -0.1f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.28f, -0.1f, 0f), 1f, 14f);
		}
		if (level == 5)
		{
			FireYellow(firePos + new Vector3(0.15f, 0.1f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.15f, 0.1f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.32f, 0.05f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.32f, 0.05f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.47f, 0f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.47f, 0f, 0f), 1f, 14f);
		}
		if (level == 6)
		{
			FireYellow(firePos + new Vector3(0f, 0.15f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.15f, 0.1f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.15f, 0.1f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.32f, 0.05f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.32f, 0.05f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.47f, 0f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.47f, 0f, 0f), 1f, 14f);
		}
		if (level == 7)
		{
			FireYellow(firePos + new Vector3(0f, 0.15f, 0f), 2f, 14f);
			FireYellow(firePos + new Vector3(0.15f, 0.1f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.15f, 0.1f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.32f, 0.05f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.32f, 0.05f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(0.47f, 0f, 0f), 1f, 14f);
			FireYellow(firePos + new Vector3(-0.47f, 0f, 0f), 1f, 14f);
		}
		if (level == 8)
		{
			FireYellow(firePos + new Vector3(0f, 0.15f, 0f), 2f, 16f);
			FireYellow(firePos + new Vector3(0.15f, 0.1f, 0f), 1f, 16f);
			FireYellow(firePos + new Vector3(-0.15f, 0.1f, 0f), 1f, 16f);
			FireYellow(firePos + new Vector3(0.32f, 0.05f, 0f), 1f, 16f);
			FireYellow(firePos + new Vector3(-0.32f, 0.05f, 0f), 1f, 16f);
			FireYellow(firePos + new Vector3(0.47f, 0f, 0f), 1f, 16f);
			FireYellow(firePos + new Vector3(-0.47f, 0f, 0f), 1f, 16f);
		}
		if (level == 9)
		{
			FireYellow(firePos + new Vector3(0f, 0.15f, 0f), 1f, 18f);
			FireYellow(firePos + new Vector3(0.15f, 0.1f, 0f), 1f, 18f);
			FireYellow(firePos + new Vector3(-0.15f, 0.1f, 0f), 1f, 18f);
			FireYellow(firePos + new Vector3(0.32f, 0.05f, 0f), 1f, 18f);
			FireYellow(firePos + new Vector3(-0.32f, 0.05f, 0f), 1f, 18f);
			FireYellow(firePos + new Vector3(0.47f, 0f, 0f), 1f, 18f);
			FireYellow(firePos + new Vector3(-0.47f, 0f, 0f), 1f, 18f);
		}
		if (level == 10)
		{
			FireYellow(firePos + new Vector3(0f, 0.15f, 0f), 2f, 20f);
			FireYellow(firePos + new Vector3(0.15f, 0.1f, 0f), 1f, 20f);
			FireYellow(firePos + new Vector3(-0.15f, 0.1f, 0f), 1f, 20f);
			FireYellow(firePos + new Vector3(0.32f, 0.05f, 0f), 1f, 20f);
			FireYellow(firePos + new Vector3(-0.32f, 0.05f, 0f), 1f, 20f);
			FireYellow(firePos + new Vector3(0.47f, 0f, 0f), 1f, 20f);
			FireYellow(firePos + new Vector3(-0.47f, 0f, 0f), 1f, 20f);
		}
		if (level == 11)
		{
			FireYellow(firePos + new Vector3(0f, 0.15f, 0f), 2f, 22f);
			FireYellow(firePos + new Vector3(0.15f, 0.1f, 0f), 2f, 22f);
			FireYellow(firePos + new Vector3(-0.15f, 0.1f, 0f), 1f, 22f);
			FireYellow(firePos + new Vector3(0.32f, 0.05f, 0f), 1f, 22f);
			FireYellow(firePos + new Vector3(-0.32f, 0.05f, 0f), 1f, 22f);
			FireYellow(firePos + new Vector3(0.47f, 0f, 0f), 1f, 22f);
			FireYellow(firePos + new Vector3(-0.47f, 0f, 0f), 1f, 22f);
		}
		if (level == 12)
		{
			FireYellow(firePos + new Vector3(0f, 0.15f, 0f), 2f, 23f);
			FireYellow(firePos + new Vector3(0.15f, 0.1f, 0f), 1f, 23f);
			FireYellow(firePos + new Vector3(-0.15f, 0.1f, 0f), 1f, 23f);
			FireYellow(firePos + new Vector3(0.32f, 0.05f, 0f), 1f, 23f);
			FireYellow(firePos + new Vector3(-0.32f, 0.05f, 0f), 1f, 23f);
			FireYellow(firePos + new Vector3(0.47f, 0f, 0f), 1f, 23f);
			FireYellow(firePos + new Vector3(-0.47f, 0f, 0f), 1.5f, 23f);
		}
		if (level == 13)
		{
			FireYellow(firePos + new Vector3(0f, 0.15f, 0f), 2f, 28f);
			FireYellow(firePos + new Vector3(0.15f, 0.1f, 0f), 2f, 28f);
			FireYellow(firePos + new Vector3(-0.15f, 0.1f, 0f), 2f, 28f);
			FireYellow(firePos + new Vector3(0.32f, 0.05f, 0f), 2f, 28f);
			FireYellow(firePos + new Vector3(-0.32f, 0.05f, 0f), 1f, 28f);
			FireYellow(firePos + new Vector3(0.47f, 0f, 0f), 1f, 28f);
			FireYellow(firePos + new Vector3(-0.47f, 0f, 0f), 1f, 28f);
		}
	}

	/// <summary>
	/// The sprite id uses integer division: skin 0 gives 1 + 0 = 1, skin 1 gives 1 + 1 × 28 = 29,
	/// and skin 2 gives 1 + 1 × 29 = 30. PowerUpShip2 adds 9% per level, and skin 1 or 2 adds 60%
	/// or 150% of the base dmg.
	/// </summary>
	private void FireGreen(Vector3 posFire, float rot, int type, float dmg, float speed)
	{
		int upgradeLevel = PlayerPrefs.GetInt("PowerUpShip" + 2, 0);
		BulletController bulletController = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(new Vector3(0f, 0f, rot)));
		float damage = dmg;
		damage += UPGRADE_DAMAGE_PERCENTAGE * upgradeLevel * dmg / 100f;
		int skin = ItemManager.indexSkinSpaceship2;
		if (skin == 1)
		{
			damage += dmg * 0.6f;
		}
		if (skin == 2)
		{
			damage += dmg * 1.5f;
		}
		bulletController.setBull(1 + (27 + skin) / 28 * (27 + skin), 1, damage, speed);
	}

	/// <summary>
	/// Weapon 1 fires from 1 unit above the ship in a fan out to ±20°, from 1 bullet at level 0 to
	/// 15 at level 13, where the inner bullets rise to 2.1–2.2 damage.
	/// </summary>
	private void FireGreen(int level)
	{
		Vector3 firePos = mTransform.position;
		firePos.y += 1f;
		if (level == 0)
		{
			FireGreen(firePos, 0f, 1, 1.1f, 14f);
		}
		if (level == 1)
		{
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 0f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), 0f, 1, 1.1f, 14f);
		}
		if (level == 2)
		{
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 0f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0f, 0f, 0f), 0f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), 0f, 1, 1.1f, 14f);
		}
		if (level == 3)
		{
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 7.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.075f, 0f, 0f), -2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -7.5f, 1, 1.1f, 14f);
		}
		if (level == 4)
		{
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0f, 0f, 0f), 0f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -5f, 1, 1.1f, 14f);
		}
		if (level == 5)
		{
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 6.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.075f, 0f, 0f), -2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -6.5f, 1, 1.1f, 14f);
		}
		if (level == 6)
		{
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 6.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0f, 0f, 0f), 0f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -6.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -10f, 1, 1.1f, 14f);
		}
		if (level == 7)
		{
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 6.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.075f, 0f, 0f), -2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -6.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -10f, 1, 1.1f, 14f);
		}
		if (level == 8)
		{
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0f, 0f, 0f), 0f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -15f, 1, 1.1f, 14f);
		}
		if (level == 9)
		{
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.075f, 0f, 0f), -2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -15f, 1, 1.1f, 14f);
		}
		if (level == 10)
		{
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.075f, 0f, 0f), -2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 0f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -15f, 1, 1.1f, 14f);
		}
		if (level == 11)
		{
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.075f, 0f, 0f), -2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.075f, 0f, 0f), 0f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 0f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -15f, 1, 1.1f, 14f);
		}
		if (level == 12)
		{
			FireGreen(firePos + new Vector3(-0.85f, -0.4f, 0f), 15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.075f, 0f, 0f), -2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 0f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 2.5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -5f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -10f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.85f, -0.4f, 0f), -15f, 1, 1.1f, 14f);
		}
		if (level == 13)
		{
			FireGreen(firePos + new Vector3(-0.85f, -0.4f, 0f), 15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.85f, -0.4f, 0f), 20f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(-0.65f, -0.1f, 0f), 10f, 1, 2.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 10f, 1, 2.1f, 14f);
			FireGreen(firePos + new Vector3(-0.25f, 0f, 0f), 5f, 1, 2.1f, 14f);
			FireGreen(firePos + new Vector3(0.075f, 0f, 0f), -2.5f, 1, 2.2f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 0f, 1, 2.2f, 14f);
			FireGreen(firePos + new Vector3(-0.075f, 0f, 0f), 2.5f, 1, 2.2f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -5f, 1, 2.2f, 14f);
			FireGreen(firePos + new Vector3(0.25f, 0f, 0f), -10f, 1, 2.2f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -10f, 1, 2.2f, 14f);
			FireGreen(firePos + new Vector3(0.65f, -0.1f, 0f), -15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.85f, -0.4f, 0f), -15f, 1, 1.1f, 14f);
			FireGreen(firePos + new Vector3(0.85f, -0.4f, 0f), -20f, 1, 1.1f, 14f);
		}
	}

	/// <summary>
	/// A fixed bonus of 10% applies, so 5 becomes 5.5. The sprite is 50 + type, or 57 + type once
	/// the ship controller reports relife.
	/// </summary>
	private void FireBull10(Vector3 posFire, float rot, int type, float dmg, float speed)
	{
		int upgradeLevel = 1;
		BulletController bul = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(0f, 0f, rot));
		float damage = dmg;
		damage += upgradeLevel * 10 * dmg / 100f;
		if (!Player.Instance.ship10Controller.isRelife)
		{
			bul.setBull(50 + type, 13, damage, speed, null, 50, 0, 0, 0, 0);
		}
		else
		{
			bul.setBull(57 + type, 13, damage, speed, null, 50, 0, 0, 0, 0);
		}
	}

	/// <summary>
	/// Damage is 1 + numUpSkill / 10 with integer division, and the sprite is 55, or 62 after
	/// relife.
	/// </summary>
	public void FireSubBull10(Vector3 posFire, float rot, Transform dir)
	{
		int numUpSkill = PlayerPrefs.GetInt(ItemManager.GetSpaceShipPrefs(10), 0);
		BulletController bulletController = PoolUtils.Spawn<BulletController>("BullPlayer", posFire, Quaternion.Euler(0f, 0f, rot));
		float damage = 1f + numUpSkill / 10;
		if (!Player.Instance.ship10Controller.isRelife)
		{
			bulletController.setBull(55, 1, damage, 15f, dir);
		}
		else
		{
			bulletController.setBull(62, 1, damage, 15f, dir);
		}
	}

	/// <summary>
	/// Two beams run from the ship controller's start points toward its end points, each with three
	/// parallel 10-unit rays; the side rays are shifted ±(0.1 + 0.02 × level) and 1 unit up. Unlike
	/// FireLaze, every ray that hits deals damage, so a target crossed by several rays takes it
	/// several times. Outside super the damage is 60% of the table (level 3: 9.6 → 5.76); in super
	/// it is the full last entry.
	/// </summary>
	private void FireLazeBull10(float[] dmgLaze, bool sp = false)
	{
		RaycastHit2D leftBeamHit = Physics2D.Raycast(Player.Instance.ship10Controller.posStartLeft.position, ((Vector2)Player.Instance.ship10Controller.posEndLeft.position - (Vector2)Player.Instance.ship10Controller.posStartLeft.position).normalized, 10f, maskCheck);
		RaycastHit2D leftBeamLeftHit = Physics2D.Raycast(Player.Instance.ship10Controller.posStartLeft.position + new Vector3(-0.1f - 0.02f * levelBull, 1f, 0f), ((Vector2)Player.Instance.ship10Controller.posEndLeft.position - (Vector2)Player.Instance.ship10Controller.posStartLeft.position).normalized, 10f, maskCheck);
		RaycastHit2D leftBeamRightHit = Physics2D.Raycast(Player.Instance.ship10Controller.posStartLeft.position + new Vector3(0.1f + 0.02f * levelBull, 1f, 0f), ((Vector2)Player.Instance.ship10Controller.posEndLeft.position - (Vector2)Player.Instance.ship10Controller.posStartLeft.position).normalized, 10f, maskCheck);
		RaycastHit2D rightBeamHit = Physics2D.Raycast(Player.Instance.ship10Controller.posStartRight.position, ((Vector2)Player.Instance.ship10Controller.posEndRight.position - (Vector2)Player.Instance.ship10Controller.posStartRight.position).normalized, 10f, maskCheck);
		RaycastHit2D rightBeamLeftHit = Physics2D.Raycast(Player.Instance.ship10Controller.posStartRight.position + new Vector3(-0.1f - 0.02f * levelBull, 1f, 0f), ((Vector2)Player.Instance.ship10Controller.posEndRight.position - (Vector2)Player.Instance.ship10Controller.posStartRight.position).normalized, 10f, maskCheck);
		RaycastHit2D rightBeamRightHit = Physics2D.Raycast(Player.Instance.ship10Controller.posStartRight.position + new Vector3(0.1f + 0.02f * levelBull, 1f, 0f), ((Vector2)Player.Instance.ship10Controller.posEndRight.position - (Vector2)Player.Instance.ship10Controller.posStartRight.position).normalized, 10f, maskCheck);
		Player.Instance.SetLevelLaze10(false);
		float damage = dmgLaze[levelBull] * 0.6f;
		if (sp)
		{
			damage = dmgLaze[13];
		}
		int upgradeLevel = PlayerPrefs.GetInt("PowerUpShip" + 10, 0);
		damage += UPGRADE_DAMAGE_PERCENTAGE * upgradeLevel * damage / 100f;
		BulletController.CalculateCardDamage(ref damage);
		CheckHitRaycast(leftBeamHit, damage);
		CheckHitRaycast(leftBeamLeftHit, damage);
		CheckHitRaycast(leftBeamRightHit, damage);
		CheckHitRaycast(rightBeamHit, damage);
		CheckHitRaycast(rightBeamLeftHit, damage);
		CheckHitRaycast(rightBeamRightHit, damage);
	}

	/// <summary>
	/// Applies the damage to whatever Enemy and Stone the hit collider carries; a miss with no
	/// collider does nothing.
	/// </summary>
	private void CheckHitRaycast(RaycastHit2D hit, float dmg)
	{
		if (hit.collider != null)
		{
			Enemy enemy = hit.collider.gameObject.GetComponent<Enemy>();
			Stone stone = hit.collider.gameObject.GetComponent<Stone>();
			if (enemy != null)
			{
				enemy.TakeDamageByLazer(dmg, 0f);
			}
			if (stone != null)
			{
				stone.TakeDamageByLaser(dmg);
			}
		}
	}

	/// <summary>
	/// Levels map to types in pairs: 0–2 give 0, 3–4 give 1, 5–6 give 2, 7–8 give 3 and 9 or more
	/// give 4. Level 5 gives type 2 and 12.5 × 2 = 25 damage, which becomes 27.5 after the fixed
	/// bonus.
	/// </summary>
	private void FireBull10(int level)
	{
		Vector3 firePos = mTransform.position;
		firePos.y += 1f;
		float dmg = dmgBullet10[level] * 2f;
		float speed = 40f;
		int type = 0;
		if (level <= 2)
		{
			type = 0;
		}
		else if (level > 2 && level <= 4)
		{
			type = 1;
		}
		else if (level > 4 && level <= 6)
		{
			type = 2;
		}
		else if (level > 6 && level <= 8)
		{
			type = 3;
		}
		else if (level > 8)
		{
			type = 4;
		}
		FireBull10(firePos, 0f, type, dmg, speed);
	}

	/// <summary>
	/// Exposes the transform cached in Awake.
	/// </summary>
	public Transform TransformPref
	{
		get
		{
			return mTransform;
		}
	}

	/// <summary>
	/// Stops a pending shield warning; the running bomb loop still schedules a new one on its next
	/// pass.
	/// </summary>
	public void CancelPrepareSheild() {
		CancelInvoke("PreparceShieldEffect");
	}

	private static PlayerController mInstance;

	public float minDropBonusDuration = 6;
	/// <summary>
	/// Direction and radius from the latest CastLaser5Rays call, overwritten on each call.
	/// </summary>
	private Vector3 castLaser5Rays_dir;
	private float castLaser5Rays_rad;

	internal ShieldType shieldType;
	internal object fxLaserBoosted;
	/// <summary>
	/// One end time per PlayerDebuff value, indexed by casting the enum; each slot starts at 0.
	/// </summary>
	internal float[] debuffEndTime = new float[Enum.GetValues(typeof(PlayerDebuff)).Length];

	/// <summary>
	/// Example: a debuff ending at 12, hit again at time 10 for 1 s, keeps max(12, 11) = 12.
	/// </summary>
	public void ApplyDebuff(PlayerDebuff debuff, float duration)
	{
		// A debuff lasts until Time.time passes its end; a new hit only ever extends it.
		debuffEndTime[(int)debuff] = Mathf.Max(debuffEndTime[(int)debuff], Time.time + duration);
	}

    public void StartGame()
	{
	}
}
