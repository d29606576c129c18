/*
 * Drives a falling rock, or, when chicken is set, a destroyable enemy-like object that moves down
 * while Playing and takes damage from bullets, lasers or TakeDame. On death it adds score, may
 * drop bonuses, quests or miniships, plays an effect and sound, and leaves the scene. SpawnRock
 * calls SetInfo right after taking a stone from the pool, which sets hp, drop data and the type's
 * collider, effect and sprite. Destroy either destroys the object (chicken) or returns it to the
 * pool, switching off the per-type parts.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Stone : MonoBehaviour {
	public float			hp;
	public float			speed;
	public GameObject		bonus;
	public  bool			dropBonus;
	public int				percentBonus;
	public bool				chicken;
	public int				pointForDie;
	bool					checkTake = false;
	public GameObject		effect;
	public GameObject[]		effectSub;
	public Sprite[]			sprites;
	public Collider2D[]		bCol2D;
	PlayerController		mPlayerController;
	Transform				mTransform;
	public UbhShotCtrl_OLD	fireSpecial;
	private int				randomFireSpecial;
	private float randomSpawnQuest;
	private int randomMini;
	private int bonusMini;
	private float dropQuestRate;

	void Awake()
	{
		mPlayerController = PlayerController.Instance;
		mTransform = transform;
		dropQuestRate = 2 + 0.3f * ItemManager.dropRateQuest;
	}

	void OnEnable()
	{
		Init ();
	}

	private void Init()
	{
		// Init runs on enable and again from SetInfo. Each run rolls 0 to 99 and keeps dropBonus
		// only when the roll is at most percentBonus, so percentBonus 30 keeps it 31 times in 100.
		if (dropBonus) {
			int random = Random.Range(0,100);
			if (random > percentBonus) {
				dropBonus = false;
			}
		}
		if (chicken) {
			Invoke ("StartAnim", Random.Range(0.3f,2));
			GetComponent<Collider2D> ().isTrigger = true;
		}
	}

	public void UpHp(int hpUp)
	{
		hp += hpUp ;
	}

	public void SetInfo (int type, float hp, float speed, bool isDrop, int percentDrop, int point) {
		// hp grows by 20% per step of difficulty times wave: hp 10 at difficulty 1 and wave 2
		// becomes 10 + 0.2*1*2*10 = 14.
		this.hp = hp + 0.2f * GameManager.difficultLevelCampaign*LevelManager.Instance.GetWave()*hp;
		this.speed = speed;
		dropBonus = true;
		percentBonus = percentDrop;
		pointForDie = point;
		if(!ItemManager.isSpecialMode){
			// type is 1-based and picks the collider and effect at index type - 1. The sprite is
			// one of the pair at 2*type-2 and 2*type-1, so type 2 uses sprite 2 or 3.
			bCol2D [type - 1].enabled = true;
			effectSub [type - 1].SetActive (true);
			int index = Random.Range (type * 2 - 2, 2 * type);
			GetComponent<SpriteRenderer> ().sprite = sprites [index ];
		}
		Init ();
	}

	void Update()
	{
		if (GameManager.state != GameManager.State.Playing) {
			return;
		}

		mTransform.Translate(Vector3.down * Time.deltaTime * (speed + GameManager.difficultLevelCampaign* 2));

		if(mTransform.localPosition.y <= -8f)
		{
			Destroy ();
		}

	}



	public void TakeDamageByLaser(float dmg)
	{
		// Inactive or already dead stones ignore laser damage, so this death branch runs once per
		// life.
		if (!gameObject.activeSelf || hp <= 0)
			return;
		hp -= dmg;
		if (!checkTake &&chicken) {
			TakeDmg();
		}
		if (hp <= 0)
		{
			Singleton<Score>.Instance.AddPoint(pointForDie);
			// A pending powerUp drops bonus type 10; otherwise a pending superPower drops type 11,
			// and each flag is cleared after one use. dropBonus rolls a random bonus only when
			// neither is pending.
			if (ItemManager.powerUp) {
				Drop(10);
				ItemManager.powerUp = false;
			}else if (ItemManager.superPower) {
				Drop(11);
				ItemManager.superPower = false;
			}else if (dropBonus)
			{
				int randomBonusIndex = BonusController.GetRandomType(mPlayerController.typeBull,mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
				if (randomBonusIndex != -1){
					var bonus = PoolUtils.Spawn<BonusController>("Bonus",mTransform.position,Quaternion.identity);
					bonus.SetType(randomBonusIndex);
					// Type 20 leaves lastSpawShipTime unchanged; every other dropped type records
					// the real time.
					if (randomBonusIndex != 20) {
						TSingleton<GameContext>.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
					}
				}
			}
			if(effect != null)
			{
				PoolUtils.Spawn("ExStone",transform.position,Quaternion.identity);
			}

			if (chicken) {
				SoundManager.instance.PlaySoundFx (GAMESTATE.SOUND_ENEMY_DIE);
			}
			else
			{
				SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
			}
			Destroy();

		}
	}

	void SpawnQuest()
	{
		// Quest pickups appear only from level scene 4 on and outside multiplayer, boss world,
		// event and four-player modes. The chance is roughly dropQuestRate out of 101.
		if (GameManager.levelScene < 4) {
			return;
		}
		if(!ItemManager.isQuestAvaiable)
		{
			return;
		}
		if (GameManager.Instance.multiPlayer || GameManager.Instance.bossWorld ||  GameManager.Instance.isEvent
			|| GameManager.Instance.fourPvP) {
			return;
		}
		randomSpawnQuest = Random.Range(0f,101f);
		if (randomSpawnQuest < dropQuestRate) {
			PoolUtils.Spawn("BonusQuest",mTransform.position,Quaternion.identity);
		}
	}

	void SpawnMiniship()
	{
		if(ItemManager.countAvaiableMini == 0)
		{
			return;
		}
		if (GameManager.levelScene == 0 && GameManager.Instance.isCampaign) {
			return;
		}
		randomMini = Random.Range(0,101);
		// Random.Range(0,101) gives 0 to 100, so only 0, 1 and 2 pass, 3 chances in 101. The
		// miniship type is then picked from 0 to countAvaiableMini - 1.
		if (randomMini < 3) {
			bonusMini = Random.Range (0,ItemManager.countAvaiableMini);
			var bonus = PoolUtils.Spawn<BonusMiniController>("BonusMini",mTransform.position,Quaternion.identity);
			bonus.SetType(bonusMini);
		}
	}

	void OnTriggerEnter2D(Collider2D c)
	{	
		if (c.CompareTag ("destroyall")) {
			Destroy ();
		}
		if (c.CompareTag ("protect10")) {
			// A protect10 collider is used up on contact. It is deactivated and its ball count
			// lowered before the stone is removed, with no score or drop.
			c.gameObject.SetActive (false);
			Player.Instance.ship10Controller.countBall--;
			Player.Instance.ship10Controller.CheckBallState ();
			if(effect != null)
			{
				PoolUtils.Spawn("ExStone",transform.position,Quaternion.identity);
			}
			if (chicken) {
				SoundManager.instance.PlaySoundFx (GAMESTATE.SOUND_ENEMY_DIE);
			}
			else
			{
				SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
			}
			Destroy ();
		}
		// Of all the death paths, only this bullet branch calls SpawnQuest and SpawnMiniship.
		if (c.gameObject.tag == "bull" &&  hp>0) {
			BulletController bulletController = c.gameObject.GetComponent<BulletController>();
			hp -= bulletController.dmg;
			if (!checkTake &&chicken) {
				TakeDmg();
			}
			if (hp <= 0) 
			{
				Singleton<Score>.Instance.AddPoint(pointForDie);
				SpawnQuest();
				SpawnMiniship();
				if (ItemManager.powerUp) {
					Drop(10);
					ItemManager.powerUp = false;
				}
				else if (ItemManager.superPower) {
					Drop(11);
					ItemManager.superPower = false;
				}else if (dropBonus)
				{
					int randomBonusIndex = BonusController.GetRandomTypeForStone(mPlayerController.typeBull,mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
					if (randomBonusIndex != -1){
					var bonus = PoolUtils.Spawn<BonusController>("Bonus",mTransform.position,Quaternion.identity);
					bonus.SetType(randomBonusIndex);
						if (percentBonus >= 50)
						{
							bonus.SuperPower();
						}
						if (randomBonusIndex != 20) {
							TSingleton<GameContext>.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
						}
					}

				}

				if(effect != null)
				{
					PoolUtils.Spawn("ExStone",transform.position,Quaternion.identity);
				}
				if (chicken) {
					SoundManager.instance.PlaySoundFx (GAMESTATE.SOUND_ENEMY_DIE);
				}
				else
				{
					SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
				}
				Destroy ();

			} 
			// InvisibleBullet bullets survive with their damage reduced by 30. Any other bullet is
			// destroyed unless it is type 31 or a skill-10 bullet.
			if(bulletController.InvisibleBullet)
			{
				bulletController.DecreaseDamageAfterHitEnemy(30);
			}else{
				if (bulletController.GetTypeBullet () != 31 && !bulletController.isSkill10) {
					bulletController.Destroy ();
					}
				}
		}
	}

	public void Destroy()
	{
		if (chicken) {
			Destroy (gameObject);
		} else {
			if (ItemManager.isSpecialMode) {
				// In special mode, a stone at local y of -4 or above fires its special shot one
				// time in three (Random.Range(0,3) equals 1) before returning to the pool.
				if (!chicken && transform.localPosition.y >= -4) {
					randomFireSpecial = Random.Range (0, 3);
					if (randomFireSpecial == 1) {
						fireSpecial.StartShotRoutine ();
						PoolUtils.Despawn (mTransform, true);
						return;
					} else {
						PoolUtils.Despawn (mTransform, true);
						return;
					}
				}
				// Below -4 the rock goes back to the pool without its special shot.
				PoolUtils.Despawn (mTransform, true);
			} else {
				// All three colliders and effects are reset here because SetInfo enables only the
				// one for the stone's type. Without this, a reused pooled stone would keep the
				// earlier type's parts on.
				bCol2D [0].enabled = false;
				bCol2D [1].enabled = false;
				bCol2D [2].enabled = false;
				effectSub [0].SetActive (false);
				effectSub [1].SetActive (false);
				effectSub [2].SetActive (false);
				PoolUtils.Despawn (transform, false);
			}
		}
	}

	void Drop(int index)
	{
		var bon = PoolUtils.Spawn<BonusController>("Bonus", transform.position, Quaternion.identity);
		bon.SetType(index);
	}

	/// <summary>
	/// Returns the remaining hp clamped at 0; reaching 0 runs CheckDie.
	/// </summary>
	public float TakeDame(int _dame){
		hp -= _dame;
		if (hp <= 0) {
			hp = 0;
			CheckDie ();
		}
		return hp;
	}

	/// <summary>
	/// Same death sequence as the bullet branch of OnTriggerEnter2D, without the quest and miniship
	/// spawns.
	/// </summary>
	private void CheckDie(){
		Singleton<Score>.Instance.AddPoint(pointForDie);
		if (ItemManager.powerUp) {
			Drop(10);
			ItemManager.powerUp = false;
		}else if (ItemManager.superPower) {
			Drop(11);
			ItemManager.superPower = false;
		}else if (dropBonus)
		{
			int randomBonusIndex = BonusController.GetRandomTypeForStone(mPlayerController.typeBull,mPlayerController.levelBull, mPlayerController.minDropBonusDuration);
			if (randomBonusIndex != -1){
				var bonus = PoolUtils.Spawn<BonusController>("Bonus",mTransform.position,Quaternion.identity);
				bonus.SetType(randomBonusIndex);
				if (percentBonus >= 50)
				{
					bonus.SuperPower();
				}
				if (randomBonusIndex != 20) {
					TSingleton<GameContext>.Instance.lastSpawShipTime = Time.realtimeSinceStartup;
				}
			}
		}

		if(effect != null)
		{
			PoolUtils.Spawn("ExStone",transform.position,Quaternion.identity);
		}
		if (chicken) {
			SoundManager.instance.PlaySoundFx (GAMESTATE.SOUND_ENEMY_DIE);
		}
		else
		{
			SoundManager.instance.PlaySoundFx(GAMESTATE.SOUND_STONE_EXPLOSE);
		}
		Destroy();
	}

	void TakeDmg()
	{
		checkTake = true;
		// Each child makes one jump back to its current local position over 0.2 s, with a jump
		// power of its local y plus 0.1. checkTake blocks new jumps until the first child's tween
		// completes and EndTake clears it.
		transform.GetChild(0).DOLocalJump(transform.GetChild(0).localPosition,transform.GetChild(0).localPosition.y + 0.1f,1,0.2f)
			.OnComplete(EndTake);

		transform.GetChild(1).DOLocalJump(transform.GetChild(1).localPosition,transform.GetChild(1).localPosition.y + 0.1f,1,0.2f);
		if (mPlayerController.typeBull == 8) {
			PoolUtils.Spawn ("EffHitBull8", mTransform.position + Vector3.up/2, Quaternion.identity);
		}
	}

	void  EndTake(){
		checkTake = false;
	}

	void StartAnim(){
		// Sets the first child Animator's state to 1 when one exists. Init calls this through
		// Invoke for chicken stones after 0.3 to 2 seconds.
		if (transform.GetComponentInChildren<Animator> () != null) {
			transform.GetComponentInChildren<Animator> ().SetInteger ("state", 1);
		}
	}
}
