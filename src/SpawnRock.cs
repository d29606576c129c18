/*
 * Spawns a wave of rocks from a JSON resource under DataRockWave/, with one SpawnDelayed coroutine
 * per entry. Each coroutine waits for the game to leave Ready, then waits the entry's delayTime,
 * adding more delay if the game went back to Ready. It then spawns a pooled Stone offset along the
 * spawner's rotation and configures it. After the last rock spawns, Update waits 7 seconds of
 * Playing time and destroys the spawner. Also holds the StoneObject data class, a random-string
 * helper and shared constants.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine;
using System;

public class SpawnRock : MonoBehaviour {
	private int				count;
	private float			sec; 
	private bool			startCheckEnd = false;
	public string			nameData;
	public Vector3			posSpawn;
	private int				hpBonus;
	private bool checkTime = false;
	public float checkt=0;
	Transform mTransform;
	private Stone stone;
	void Awake()
	{
		mTransform = transform;
	}

	// Use this for initialization
	void  Start () {
		checkTime = true;
		LitJson.JsonData data = loadData (nameData);
		count = data.Count;
		for (int i = 0; i < data.Count; i++) {
			StoneObject sObject = new StoneObject ();
			sObject.x = float.Parse (data [i] ["x"].ToString ());
			sObject.isDrop = bool.Parse (data [i] ["isDrop"].ToString ());
			sObject.point = int.Parse (data [i] ["point"].ToString ());
			sObject.type = int.Parse (data [i] ["type"].ToString ());
			// Each type step adds 3 to the drop chance: type 2 with percentDrop 10 gives 16.
			sObject.percentDrop = int.Parse (data [i] ["percentDrop"].ToString ()) + 3*sObject.type ;
			sObject.hp = float.Parse (data [i] ["hp"].ToString ());
			sObject.speed = float.Parse(data[i]["speed"].ToString());
			sObject.delayTime = float.Parse (data [i] ["delayTime"].ToString ());
			StartCoroutine (SpawnDelayed (sObject));
		}
	}

	public void IsEndLess(int lvl)
	{
		if (lvl < 10) {
			return;
		}
		// Same formula as SpawnEnemy.IsEndLess: level 25 gives 10 + 3 - 5 = 8. The bonus applies
		// to rocks spawned after the call.
		hpBonus = 10 + (lvl / 10-1) * 3-lvl%10;
	}

	public void IsEndLess2(int lvl)
	{
		if (lvl < 4) {
			return;
		}
		// Level 6 gives 4 - 4 = 0, and level 8 gives 8.
		hpBonus = (lvl / 4) * 4-2*(lvl%4);
	}

	IEnumerator SpawnDelayed(StoneObject stoneObject)
	{
		bool returnedToReady = false;
		// Every SpawnDelayed call resets the shared checkt before its first yield. Since all are started
		// from the same Start loop, checkt counts seconds since Start.
		checkt = 0;
		while (GameManager.state == GameManager.State.Ready) {
			yield return null;
		}
		yield return new WaitForSeconds (stoneObject.delayTime);
		// returnedToReady records a return to Ready after the delay. The extra wait is then delayTime -
		// (checkt - timeGameOver - 2): delayTime 5, checkt 20 and timeGameOver 12 give 5 - 6 = -1.
		while (GameManager.state == GameManager.State.Ready) {
			returnedToReady = true;
			yield return null;
		}
		if(returnedToReady)
		{
			yield return new WaitForSeconds (stoneObject.delayTime - (checkt - GameManager.timeGameOver -2f));
		}		
		Vector3 posSpawn = this.posSpawn;
		// stoneObject.x is a distance along the spawner's local x axis. With a z rotation of 90
		// degrees, x = 2 moves the rock 2 units up instead of right.
		posSpawn.x += stoneObject.x  * Mathf.Cos(mTransform.rotation.eulerAngles.z / 180 * Mathf.PI);

		posSpawn.y += stoneObject.x  * Mathf.Sin(mTransform.rotation.eulerAngles.z / 180 * Mathf.PI);

		stone = PoolUtils.Spawn<Stone> ("Rock", posSpawn, mTransform.rotation, null);
		stone.SetInfo (stoneObject.type, stoneObject.hp + hpBonus, stoneObject.speed, stoneObject.isDrop, stoneObject.percentDrop, stoneObject.point);
		// count falls once per spawned rock, so startCheckEnd becomes true when the last coroutine
		// spawns.
		count--;
		if (count <= 0) {
			startCheckEnd = true;
		}
	}

	// Update is called once per frame
	void Update () {
		if (checkTime) {
			checkt += Time.deltaTime;
		}
		if (startCheckEnd && GameManager.state == GameManager.State.Playing) {
			sec = sec + Time.deltaTime;
			// sec only advances during Playing, so time spent in other states does not count
			// toward the 7 seconds.
			if (sec >= 7f) {
				startCheckEnd = false;
				Destroy(gameObject);
			}
		}
	}

	public static LitJson.JsonData loadData(string fileName)
	{
		TextAsset jsonData = (TextAsset)Resources.Load ("DataRockWave/" + fileName);
		if (jsonData != null) {
			return JsonMapper.ToObject (jsonData.text);
		}
		return null;
	}
}

/// <summary>
/// This class contain stone properties.
/// </summary>
[System.Serializable]
public class StoneObject
{
	public float x {
		set;
		get;
	}
	public float y {
		set;
		get;
	}
	public float delayTime {
		set;
		get;
	}
	public int type {
		set;
		get;
	}
	public float hp {
		set;
		get;
	}
	public bool isDrop {
		set;
		get;
	}
	public int percentDrop {
		set;
		get;
	}
	public int point {
		set;
		get;
	}
	public float speed {
		set;
		get;
	}

	private void ToJson()
	{
		
	}
}

public class StringUtils {
	static System.Random random = new System.Random();
	public static string RandomString(int length)
	{
		// Each of the length characters is picked independently from the 50-character alphabet, so
		// characters may repeat.
		return new string(Enumerable.Repeat("0123456789"
			+"ABCDEFGHIJKLMNOPQRSTabcdefghijklmnopqrst",length)
			.Select(s=>s[random.Next(s.Length)]).ToArray());
	}
}


public class SyncDataUtil{
	public static int MAX_LEVEL = 120;
	public static int MAX_ACHIVEMENT = 19;
	public static int TOTAL_ACHIEVEMENT = 114;
	public static int[] maxValueCr = { 2, 2, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 5, 6, 6, 6, 6, 6, 6, 7, 7, 7, 7, 7, 7, 7, 8, 8 }; 
	public static int PIECE_UNLOCK_GUN10 = 50;
	public static int TOTAL_BOSS = 24;
	public static int MAX_LEVEL_SPECIAL = 10;
	public static int LIFE_TIME_MINI = 14;
}
