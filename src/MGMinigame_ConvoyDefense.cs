/*
 * Runs a convoy-defense minigame. Enabling it starts the game after 0.03 seconds: the lists are
 * cleared, two spawn loops start that restart themselves, and both HP bars go back to full. Allies
 * fill free lanes and enemies appear along a horizontal band; each ally death takes allyHPPerc off
 * the ally bar, each enemy death enemyHPPerc off the enemy bar. The hpAlly and hpEnemy setters
 * clamp to 0..1, update their bars and call Lose or Win at zero, and Win disables the object,
 * which stops its coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGMinigame_ConvoyDefense : MonoBehaviour
{
    public Transform spawnPoint_Ally, spawnPoint_Enemy;

	/// <summary>
	/// A null slot is a free lane; SpawnAlly fills the slot of the lane it uses.
	/// </summary>
	public MGCD_Ally[] allyLanes = new MGCD_Ally[3];

    public float allyShipHp = 1000;
    public float[] spawnInterval_Ally = new float[] {4,6};
	public float[] spawnInterval_Enemy = new float[] {2,4};
	public float[] allySpawnLimitY = new float[] { -4, 2 };
    /// <summary>
    /// Chance an ally spawns at spawnPoint_Ally's x rather than the mirrored -x; SpawnAlly changes
    /// it after every spawn.
    /// </summary>
    float spawnDirChance = 0.5f;

	public float allySpawnGapY = 2;
	public const float enemySpawnLimitX = 2.5f;

	public Transform prefab_Ally, prefab_Enemy;

	float[,] spawnGap = new float[2, 2];
	float[] gapChances = new float[2];
	List<int> availLanes = new List<int>();

	Vector3 allySpawnPos;
	int selectedSpawnRange;

	public List< MGCD_Ally> allies = new List< MGCD_Ally>();
	public List< MGCD_Enemy> enemies = new List< MGCD_Enemy>();

	/// <summary>
	/// Five ally deaths take 5 x 0.200001 from 1 and reach zero despite float rounding, as fifty
	/// enemy deaths do at 0.020001.
	/// </summary>
	public float allyHPPerc = 20.0001f / 100;
	public float enemyHPPerc = 2.0001f / 100;

    /// <summary>
    /// Priorities put on the MGJetTarget of the player and of each ally.
    /// </summary>
    public int targPrio_Player = 1, targPrio_Convoy = 10;

	float _hpAlly = 1;
	public float hpAlly {
		get {
			return _hpAlly;
		}
		set {
			// Clamped, so OnEnemyHit cannot lift the bar above 1.
			_hpAlly = Mathf.Clamp01( value );
			progHP_Ally.progress = _hpAlly;
			
			if (_hpAlly <= 0) {
				Lose();
			}
		}
	}
	float _hpEnemy = 1;
	public float hpEnemy {
		get {
			return _hpEnemy;
		}
		set {
			_hpEnemy = Mathf.Clamp01( value );
			progHP_Enemy.progress = _hpEnemy;

			if (_hpEnemy <= 0) {
				Win();
			}
		}
	}
	public MGProgressBar_HStretch progHP_Ally, progHP_Enemy;

	public static MGMinigame_ConvoyDefense instance;

	public void OnPlayerRevived () {
		// Only a drained bar is restored, to 0.2.
		if (hpAlly <= 0) {
			hpAlly = 0.2f;
		}
	}

	/// <summary>
	/// The game is lost; a revive brings the ally bar back through OnPlayerRevived.
	/// </summary>
	public void Lose () {
		GameManager.state = GameManager.State.GameOver;
	}

    public void Win () {
        // The setter calls Win on every set at zero; after the first, the object is inactive and
        // this returns.
        if ( ! gameObject.activeSelf) {
            return;
        }

        foreach(MGBossController_OLD boss in MGBossController_OLD.instances) {
            boss.KillCurrentPhase();
        }
		foreach(MGCD_Ally a in allies) {
			// Allies speed up tenfold once the enemy bar is empty.
			a.moveSpeed *= 10;
		}
        gameObject.SetActive(false);
    }

	public void OnAllyDie () {
		hpAlly -= allyHPPerc;
	}

	public void OnEnemyDie () {
		hpEnemy -= enemyHPPerc;
	}


	void Awake () {
		instance = this;
	}

    public void StartGame () {
        allies.Clear();
        enemies.Clear();

        StartCoroutine( LoopSpawnAlly() );
        StartCoroutine( LoopSpawnEnemy() );

        Player.Instance.gameObject.GetOrAddComponent<MGJetTarget>().priority = targPrio_Player;

        // Setting the properties also refreshes both bars.
        hpAlly = 1;
        hpEnemy = 1;
    }

    void OnEnable () {
        StartCoroutine(DelayStartGame());
    }

    /// <summary>
    /// Starts after a short delay rather than at once in OnEnable.
    /// </summary>
    IEnumerator DelayStartGame () {
        yield return new WaitForSeconds(0.03f);
        StartGame();
    }

    void Update () {
    }

    IEnumerator LoopSpawnAlly () {
        // Rebuilds the free lanes only when none are left, polling every 0.2 seconds until a lane
        // is free.
        while( availLanes.Count == 0) {
            for(int i=0; i<allyLanes.Length; i++) {
                if (allyLanes[i] == null) {
                    availLanes.Add(i);
                }
            }
            
            if (availLanes.Count == 0) {
                yield return new WaitForSeconds(0.2f);
            }
        }
		int chosenLane = availLanes.GetRandomElement();
		availLanes.Remove(chosenLane);

		SpawnAlly( chosenLane );
		yield return new WaitForSeconds(spawnInterval_Ally.GetRandomWithin());
		// Each pass starts a new coroutine instead of looping.
		StartCoroutine( LoopSpawnAlly() );
    }

	IEnumerator LoopSpawnEnemy () {
		// Enemies spawn up to 2.5 units either side of spawnPoint_Enemy.
		SpawnEnemy( spawnPoint_Enemy.position + Vector3.right * UnityEngine.Random.Range(-enemySpawnLimitX, enemySpawnLimitX));
		yield return new WaitForSeconds(spawnInterval_Enemy.GetRandomWithin());
		StartCoroutine( LoopSpawnEnemy() );
	}

	public void SpawnAlly(int laneIndex) {
		// Lane i sits i times allySpawnGapY above the spawn point: lane 2 with gap 2 is 4 units
		// up.
		Vector3 pos = spawnPoint_Ally.position + Vector3.up * laneIndex * allySpawnGapY;
		pos.x = UnityEngine.Random.value < spawnDirChance ? spawnPoint_Ally.position.x : -spawnPoint_Ally.position.x;
        // Starting at 0.5, a spawn at positive x raises the chance to 0.75; one at zero or
        // negative x lowers it to 0.25.
        if (pos.x > 0) {
            spawnDirChance += (1 - spawnDirChance) * 0.5f;
        } else {
            spawnDirChance *= 0.5f;
        }


        MGCD_Ally ally = PoolUtils.Spawn(prefab_Ally, pos, Quaternion.identity).GetComponent<MGCD_Ally>();
		allyLanes[laneIndex] = ally;
		ally.laneIndex = laneIndex;
        ally.hp = ally.maxHp = allyShipHp;

        ally.Spawn();

        

		ally.gameObject.GetOrAddComponent<MGJetTarget>().priority = targPrio_Convoy;

		// AddDistinct keeps a reused pooled ally from being listed twice.
		allies.AddDistinct( ally );
	}

	public void SpawnEnemy (Vector3 pos) {
		MGCD_Enemy enemy = PoolUtils.Spawn(prefab_Enemy, pos, Quaternion.identity).GetComponent<MGCD_Enemy>();
		// Pooled enemies come back with the hp they died with; a new one has its maxHp only after Start.
		Enemy e = enemy.GetComponent<Enemy>();
		e.hp = Mathf.Max(e.hp, e.maxHp);
		
		enemies.AddDistinct( enemy );
	}

	/// <summary>
	/// Raises the enemy bar by hpPerc; the setter caps it at 1.
	/// </summary>
	public void OnEnemyHit( float hpPerc ) {
		hpEnemy += hpPerc;
	}
}
