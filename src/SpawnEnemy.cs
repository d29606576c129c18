/*
 * Builds an enemy wave from two JSON resources: the stats file named by nameData and the path file
 * of the same name under Paths/, matched entry by entry. Start parses each pair and starts one
 * SpawnDelayed coroutine per entry. After the entry's delay, that coroutine takes an enemy from
 * the pool, configures its stats and flight, and adds it to GameManager.enemyList. IsEndLess,
 * IsEndLess2 and ForceChangeHP set bonuses that SpawnDelayed reads at spawn time. Update destroys
 * the spawner once the static count is zero or less while Playing.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Globalization;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using System;

public class SpawnEnemy : MonoBehaviour {
	/// <summary>
	/// Shared by every SpawnEnemy, so a later Start overwrites the count set by an earlier spawner.
	/// </summary>
	public static int count;
	float sec;
	[HideInInspector] public  bool startCheckEnd = false;
	public bool isTournament;
	public string nameData;
	public bool checkMove = false;
	public bool nowEndMove = false;
	[Range(0,3)]
	public  float randomTimeShot;
	int		levelEndless;
	int		hpBonus;
	float	speedBullBonus;
	public float	timedelayMoveEndless = 5;
	Transform mTransform;
	/// <summary>
	/// Zero means no override, and SpawnDelayed then uses the entry's own hp.
	/// </summary>
	int forceHP;
	void Awake()
	{
		mTransform = transform;
	}

	void Start()
	{
		LitJson.JsonData data = loadData (nameData);
		LitJson.JsonData dataPath = loadData ("Paths/" + nameData);
		// dataPath is indexed with the same i, so the path file needs at least as many entries as
		// the enemy file.
		count = data.Count;
 		for(int i = 0;i < data.Count ; i++)
		{
			EnemyObject en = new EnemyObject ();
			EnemyFlyObject enFly = new EnemyFlyObject ();
			en.hp = int.Parse (data [i] ["Hp"].ToString ());
			en.pointForDie = int.Parse (data [i] ["point"].ToString ());
			en.dropBonus = bool.Parse (data [i] ["isDrop"].ToString ());
			en.percentBonus = int.Parse (data [i] ["percentDrop"].ToString ());
			if (data [i].ContainsKey ("isFire")) {
				en.isFire = bool.Parse (data [i] ["isFire"].ToString ());
			} else {
				en.isFire = false;
			}
			en.isLoop = bool.Parse (data [i] ["isLoop"].ToString ());
			en.timeLoop = float.Parse (data [i] ["timeLoop"].ToString ());
			en.delayStartFire = float.Parse (data [i] ["delayStartFire"].ToString ());
			en.speedBullet = float.Parse (data [i] ["speedBullet"].ToString ());
			// The shield fields are read only when the entry has them.
			if (data[i].ContainsKey ("isShield")) {
				en.isShield = bool.Parse (data [i] ["isShield"].ToString ());
				en.timeDelayShield = float.Parse (data [i] ["timeDelayShield"].ToString ());
            }
			if (data [i].Keys.Contains ("typeEnemy")) {
				en.typeEnemy = int.Parse (data [i] ["typeEnemy"].ToString ());
			}
            // The speed is clamped to 2..13 before SpawnDelayed adds speedBullBonus, so the final speed
            // can exceed 13.
            if (en.speedBullet > 13)
            {
                en.speedBullet = 13;
            }
            if (en.speedBullet < 2)
            {
                en.speedBullet = 2;
            }

            enFly.isCuver = bool.Parse (dataPath [i] ["isCuver"].ToString ());
			enFly.loopPath = bool.Parse (dataPath [i] ["loopPath"].ToString ());
			enFly.delayTimeStart = float.Parse (dataPath [i] ["delayTimeStart"].ToString ());
			enFly.durationMove = float.Parse (dataPath [i] ["durationMove"].ToString ());
			enFly.hitTofly = bool.Parse (dataPath [i] ["hitToFly"].ToString ());
			enFly.durationHit = float.Parse (dataPath [i] ["durationHit"].ToString ());
			enFly.jumpToChar = bool.Parse (dataPath [i] ["jumpToChar"].ToString ());
			enFly.delayJump = float.Parse (dataPath [i] ["delayJump"].ToString ());
			enFly.moveToChar = bool.Parse (dataPath [i] ["moveToChar"].ToString ());
			enFly.durationMoveToChar = float.Parse (dataPath [i] ["durationMoveToChar"].ToString ());
			enFly.newType = bool.Parse (dataPath [i] ["newType"].ToString ());
			if (dataPath [i].Keys.Contains ("flyEndless")) {
				enFly.flyEndless = float.Parse (dataPath [i] ["flyEndless"].ToString ());	
			}
				
			// Each path entry lists totalPaths points under keys x0, y0, x1, y1 and so on. They
			// are parsed with the invariant culture, so a dot is the decimal separator on any
			// device locale, and z is always 0.
			Vector3[] paths = new Vector3[int.Parse (dataPath [i] ["totalPaths"].ToString ())];	
			for (int j = 0; j < paths.Length; j++) {
				float x = float.Parse (dataPath [i] ["x" + j].ToString (), CultureInfo.InvariantCulture);
				float y = float.Parse (dataPath [i] ["y" + j].ToString (), CultureInfo.InvariantCulture);
				Vector3 pos = new Vector3 (x, y, 0);
				paths [j] = pos;
			}
			enFly.paths = paths;
			// nowEndMove zeroes the start delay, so SpawnDelayed spawns at once and StartFly also
			// receives 0.
			if (nowEndMove) {
				enFly.delayTimeStart = 0;
			}
			StartCoroutine (SpawnDelayed (en, enFly));

		}
		startCheckEnd = true;
	}

	public void IsEndLess(int lvl)
	{
		levelEndless = lvl;
		if (lvl < 10) {
			return;
		}
		// Level 10 gives 10 + 0 - 0 = 10, level 25 gives 10 + 3 - 5 = 8, and level 30 gives 10 + 6
		// - 0 = 16. The hp bonus falls within each decade and jumps at each multiple of 10, while
		// bullet speed rises by 0.5 per full decade.
		hpBonus = 10 + (lvl / 10 - 1)*3 - lvl % 10;
		speedBullBonus = 0.5f * (lvl / 10);
	}

	public void ForceChangeHP(int enemyHP)
	{
		forceHP = enemyHP;
	}

	public void IsEndLess2(int lvl)
	{
		levelEndless = lvl;
		if (lvl < 4) {
			return;
		}
		// Level 4 gives 4, level 7 gives 4 - 6 = -2, and level 8 gives 8. The speed bonus is 0.3
		// per full group of four, for example 0.6 at level 8.
		hpBonus = (lvl / 4) * 4 - 2 * (lvl % 4);
		speedBullBonus = 0.3f * (lvl / 4);
	}

	IEnumerator SpawnDelayed(EnemyObject ene,EnemyFlyObject eneFly)
	{
		yield return new WaitForSeconds (eneFly.delayTimeStart);
		Vector3 posSpawn = new Vector3 (8, 0, 0);
		Transform enemyInstance = PoolUtils.Spawn ("EnemyNew", posSpawn, mTransform.rotation);
		enemyInstance.parent = mTransform;
		EnemyFly enemyFly = enemyInstance.GetComponent<EnemyFly>();

		Enemy enemy = enemyInstance.GetComponent<Enemy>();
		// When forceHP is set, the entry's hp is ignored and hpBonus is added to forceHP instead.
		enemy.SetInfo (forceHP == 0 ? ene.hp + hpBonus : forceHP + hpBonus, ene.percentBonus, ene.pointForDie, ene.delayStartFire, ene.speedBullet + speedBullBonus, ene.isFire, ene.isLoop, ene.timeLoop, ene.isShield, ene.timeDelayShield, ene.typeEnemy, randomTimeShot);
		enemyFly.StartFly (eneFly.paths, eneFly.loopPath,
			eneFly.isCuver, eneFly.durationMove, eneFly.hitTofly,
			eneFly.durationHit, eneFly.jumpToChar, eneFly.delayJump,
			eneFly.moveToChar, eneFly.durationMoveToChar, eneFly.newType, eneFly.delayTimeStart, 
			eneFly.flyEndless, timedelayMoveEndless);
		GameManager.enemyList.Add (enemy);
		if (checkMove) {
			enemy.StartNew (eneFly.durationMove, 0);
		} else {
			enemy.StartNew (0, 0);
		}
	}

	void Update()
	{
		if (startCheckEnd && GameManager.state == GameManager.State.Playing) {
			if (count <= 0) {
				Destroy(gameObject);
			}
		}
	}

	public static LitJson.JsonData loadData(string fileName)
	{
		// Loads from a Resources folder under DataEnemy/ and returns null when no such text asset
		// exists.
		TextAsset jsonData = (TextAsset)Resources.Load ("DataEnemy/" + fileName);
		if (jsonData != null) {
			return JsonMapper.ToObject (jsonData.text);
		}
		return null;
	}
}
