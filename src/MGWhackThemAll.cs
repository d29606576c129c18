/*
 * Runs a whack-a-mole style minigame: holes move into one randomly chosen layout, then open in
 * batches on a timed loop until that layout's loop count runs out and a new layout is picked.
 * Scores from hits are multiplied by a combo rate. The combo is cancelled when its decay timer
 * runs out or when negative points arrive. durMult shrinks steadily while the game runs,
 * shortening hole tweens and loop gaps and speeding up combo decay. The static instance gives
 * other objects one shared entry point for AddScore, SpawnEnemy and SpawnBomb.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//control phases of whack them all.
public class MGWhackThemAll : MonoBehaviour {
    public Transform uiContainer;

    [Tooltip("Minimum duration multiplier.")]
    public float minDurMult = 0.4f;
    [Tooltip("Duration multiplier decremental speed.")]
    public float durMultDecSpd = 0.0075f;
    /// <summary>
    /// Scales hole timings and the combo window; with the defaults it falls from 1 to 0.4 over (1 -
    /// 0.4) / 0.0075 = 80 seconds of play.
    /// </summary>
    [HideInInspector]
    public float durMult = 1f;

    public Transform floatUpTextPrefab;

    /// <summary>
    /// Indexed by comboLevel, so its length sets the highest reachable multiplier.
    /// </summary>
    public float[] comboRate = { 1f, 1.5f, 2f, 2.5f, 3f, 4.5f, 5f };
    public int combosPerLevel = 5;
    private float comboDecayDur = 3.5f;
    /// <summary>
    /// Remaining combo time; -1 marks no running combo, which lets Update cancel exactly once when
    /// the timer crosses zero.
    /// </summary>
    private float _comboDecayDur = -1f;
    [HideInInspector]
    public bool isGameStarted = false;
    public Transform homingCoinPrefab;
    public Transform homingCoinTarget;
    public GameObject[] enemyPrefabs;
    public float enemyHPMult = 2f;
    public GameObject[] bombPrefabs;

    public MGProgressBar progComboDecay;

    public Transform holeContainer;
    int maxOpenHoles = 3;
    /// <summary>
    /// Layouts not yet used in the current cycle, refilled from spawnSets when empty.
    /// </summary>
    List<MGTransformGroup> availSpawnSets = new List<MGTransformGroup>();
    float holeArrangeDur = 1f;
    public float[] holeKeepOpenDur = { 2f, 3f };
    public float[] holeLoopGap = { 3f, 5f };
    [HideInInspector]
    public List<MGWTA_Hole> openedHoles = new List<MGWTA_Hole>();
    public int[] holeLoopsPerSet = { 4, 7 };

    public ParticleSystem psTakeItem;
    public ParticleSystem psCancelCombo;

    public Color cPosText = Color.green;
    public Color cNegText = Color.red;

    public AudioClip acTakeItem;
    public AudioClip acCancelCombo;
    public Text txtScore;
    public Text txtCombo;

    public MGWTA_HoleItemData[] itemData;
    public float[] itemChance;
    public int combo = 0;
    public int comboLevel = 0;
    public int score = 0;

    public int currentPhase = 0;
    //Prefabs
    public GameObject prefabHole;
    public List<MGWTA_Hole> holes;
    public MGTransformGroup[] spawnSets;
    private MGTransformGroup currentSpawnSet;

    public static MGWhackThemAll instance;

    int curHoleLoopsPerSet;
    Coroutine corHoleLoop;

    /// <summary>
    /// Sentinel position passed to CancelCombo to mean no position, so no cancel effect is shown.
    /// </summary>
    private Vector3 defaultVector = new Vector3(float.MaxValue, float.MaxValue);
    private float spawnEnemyDelay = 1f;
    public ParticleSystem psWarnEnemy;
    public AudioClip acWarnSpawn;

    void Awake() {
        instance = this;
        // Copies each item's chance into a parallel array with the same indices as itemData.
        itemChance = new float[itemData.Length];

        for (int i = 0; i < itemData.Length; i++) {
            itemChance[i] = itemData[i].chance;
        }
    }

    void Update() {
        if (!isGameStarted) return;

        if (_comboDecayDur > 0f) {
            // Dividing by durMult drains the timer faster as the game speeds up: at durMult 0.5
            // the 3.5 s window lasts 1.75 s.
            _comboDecayDur -= Time.deltaTime * (1f / durMult);
            progComboDecay.progress = Mathf.Clamp(_comboDecayDur / comboDecayDur, 0f, 1f);
        } else if (_comboDecayDur > -1f) {
            Debug.Log("<color=red>CANCEL COMBO: TIME OUT</color>");
            CancelCombo(defaultVector);
        }

        durMult = Mathf.Clamp(durMult - durMultDecSpd * Time.deltaTime, minDurMult, 1f);
    }

    private void OnEnable() {
        StartGame();
    }

    public void StartGame() {
        isGameStarted = true;
        durMult = 1f;
        SwitchPhase(0);
    }

    public void SwitchPhase(int phaseIndex) {
        currentPhase = phaseIndex;
        // Clears the decay bar so a new phase starts without a leftover combo display.
        progComboDecay.progress = 0f;

        if (phaseIndex == 0)
            Phase1_SpawnHoles();
    }

    public void Phase1_SpawnHoles() {
        // How many opening passes this layout gets before the holes are rearranged.
        curHoleLoopsPerSet = holeLoopsPerSet.GetRandomBetween();

        // Refilling only when empty means every layout is used once before any repeats.
        if (availSpawnSets.Count <= 0) {
            foreach (MGTransformGroup group in spawnSets) {
                availSpawnSets.Add(group);
            }
        }

        currentSpawnSet = availSpawnSets.GetRandomElement();
        availSpawnSets.Remove(currentSpawnSet);

        // The hole pool only grows to fit the largest layout seen so far; surplus holes are
        // deactivated below.
        if (holes.Count < currentSpawnSet.trans.Length) {
            int holesToAdd = currentSpawnSet.trans.Length - holes.Count;
            for (int i = 0; i < holesToAdd; i++)
                holes.Add(Instantiate(prefabHole, holeContainer, true).GetComponent<MGWTA_Hole>());
        }
        for (int i = 0; i < holes.Count; i++) {
            if (i < currentSpawnSet.trans.Length) {
                holes[i].transform.DOKill();
                // Only the first hole's tween restarts the opening loop, so holes start opening
                // only once they have moved into place.
                if (i == 0)
                    holes[i].transform.DOMove(currentSpawnSet.trans[i].position, holeArrangeDur * durMult).SetEase(Ease.Linear).OnComplete(() => {
                        if (corHoleLoop != null)
                            StopCoroutine(corHoleLoop);
                        corHoleLoop = StartCoroutine(Phase1_HoleLoop());
                    });
                else
                    holes[i].transform.DOMove(currentSpawnSet.trans[i].position, holeArrangeDur * durMult).SetEase(Ease.Linear);
                holes[i].gameObject.SetActive(true);

                // Every hole in the new layout starts closed.
                holes[i].Close();
            } else {
                holes[i].gameObject.SetActive(false);
            }
        }
    }

    #region 讓洞洞自動開啟和掉落的迴圈和函數
    /// <summary>
    /// Each pass opens holes, waits a random gap scaled by durMult, then starts a fresh coroutine
    /// stored in corHoleLoop so that a layout change can stop it.
    /// </summary>
    public IEnumerator Phase1_HoleLoop() {
        Phase1_OpenHoles();
        yield return new WaitForSeconds(holeLoopGap.GetRandomWithin() * durMult);
        if (corHoleLoop != null)
            StopCoroutine(corHoleLoop);
        corHoleLoop = StartCoroutine(Phase1_HoleLoop());
    }

    public void Phase1_OpenHoles() {
        MGWTA_Hole openHole;
        List<MGWTA_Hole> avail = new List<MGWTA_Hole>();
        foreach (MGWTA_Hole hole in holes) {
            if(hole.gameObject.activeSelf && !openedHoles.Contains(hole))
                avail.Add(hole);
        }
        // Opens 1 to 3 of the layout's holes but never more than are still closed; with none free
        // the loop count is not consumed.
        int openCount = Mathf.Clamp(Random.Range(1, maxOpenHoles + 1), 0, avail.Count);
        if (openCount <= 0) return;

        for (int i = 0; i < openCount; i++) {
            openHole = avail.GetRandomElement();
            avail.Remove(openHole);
            openHole.Open();
            openedHoles.Add(openHole);
        }


        // A pass that opened holes uses up one loop; when none remain, the next layout is
        // arranged.
        curHoleLoopsPerSet--;
        if (curHoleLoopsPerSet <= 0)
            Phase1_SpawnHoles();

    }
    #endregion

    private void OnDisable() {
        if (isGameStarted) EndGame();
    }

    public void EndGame() {
        isGameStarted = false;
        currentPhase = 0;

        score = 0;



        // Stops the hole loop and any pending enemy spawns.
        StopAllCoroutines();
    }

    public void AddScore(int points, Vector3 fromPos) {
        if (points > 0) {
            // The combo level in effect before this hit applies: 10 points at level 2 (rate 2)
            // give 20.
            points = Mathf.RoundToInt(points * comboRate[comboLevel]);
            score += points;
            AddCombo();

            psTakeItem.transform.position = fromPos;
            psTakeItem.Play();

            // One coin per two points, between 1 and 100: 20 points send 10 coins.
            int count = Mathf.Clamp(points / 2, 1, 100);
            for (int i = 0; i < count; i++) {
                MGHomingCoin coin = PoolUtils.Spawn(homingCoinPrefab, fromPos, Quaternion.identity).GetComponent<MGHomingCoin>();
                coin.target = homingCoinTarget;
            }

        } else if (points < 0) {
            score += points;
            // Score never drops below zero.
            if (score < 0) score = 0;

            CancelCombo(fromPos);
        }
        if (points != 0) {
            MGFloatUpText floatUpText = PoolUtils.Spawn(floatUpTextPrefab, fromPos, Quaternion.identity).GetComponent<MGFloatUpText>();
            floatUpText.transform.SetParent(uiContainer);
            floatUpText.transform.localScale = Vector3.one;
            floatUpText.text.color = ((points > 0) ? cPosText : cNegText);
            floatUpText.Float((points > 0 ? "+" : "") + points, 2f, 100f);
        }
    }

    public void AddCombo() {
        _comboDecayDur = comboDecayDur;
        combo++;
        // Level rises once per combosPerLevel hits: combo 12 with 5 per level gives level 2
        // (x2.0). With seven rates, level 6 is reached at combo 30 and stays there.
        comboLevel = Mathf.Clamp(combo / combosPerLevel, 0, comboRate.Length - 1);
        DisplayScore();
    }

    public void CancelCombo(Vector3 pos) {
        // A timeout passes defaultVector, so only cancels with a real position play the effect.
        if (pos != defaultVector) {
            psCancelCombo.transform.position = pos;
            psCancelCombo.Play();
        }

        progComboDecay.progress = 0f;
        _comboDecayDur = -1f;
        combo = 0;
        comboLevel = 0;
        DisplayScore();
    }

    public void DisplayScore() {
        txtScore.text = "" + score;
        // Shows the combo count with the current multiplier to one decimal in a smaller rich-text
        // size.
        txtCombo.text = "combo" + combo + "\n<size=30>x" + comboRate[comboLevel].ToString("F1") + "</size>";
    }

    public void SpawnEnemy(Vector3 pos) {
        StartCoroutine(_SpawnEnemy(pos));
    }
    /// <summary>
    /// Plays a warning at the spot and spawns a random enemy from the pool after spawnEnemyDelay.
    /// </summary>
    IEnumerator _SpawnEnemy(Vector3 pos) {
        psWarnEnemy.transform.position = pos;
        psWarnEnemy.Play();

        yield return new WaitForSeconds(spawnEnemyDelay);
        Enemy enemy = PoolUtils.Spawn(enemyPrefabs.GetRandomELement().transform, pos, Quaternion.identity).GetComponent<Enemy>();
        if (enemy != null) {
            // Reused enemies with a set max hp are refilled; otherwise max hp is derived from
            // current hp, e.g. hp 10 with the 2x multiplier gives maxHp 20.
            if (enemy.maxHp > 0) {
                enemy.hp = enemy.maxHp;
            } else {
                if (enemy.hp > 0)
                    enemy.maxHp = enemy.hp * enemyHPMult;
            }
        }
    }
    public void SpawnBomb(Vector3 pos) {
        PoolUtils.Spawn(bombPrefabs.GetRandomELement().transform, pos, Quaternion.identity);
    }
}
/// <summary>
/// One hole layout; its transform count decides how many holes are active.
/// </summary>
[System.Serializable]
public class MGTransformGroup {
    public Transform[] trans;


}
