/*
 * Applies a difficulty variant to a boss. On Awake it instantiates the prefab, copies stats, skill
 * lists, shot overrides, deactivations and method calls onto it, and parents it here. A prefab
 * without a boss controller only gets maxHP shared among its enemies, plus the deactivations and
 * calls. A spawnCount above 1 creates that many copies placed on both sides, with narrowed
 * waypoints, tints, separate sorting orders and, for a pair, sibling links. For those copies,
 * FixedUpdate destroys this object once every spawned object is gone or inactive.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Per-shot overrides located by path under the spawned boss. Negative values leave the shot's own
/// setting, and bulletNum also ignores 0.
/// </summary>
[System.Serializable]
public class MGBossVariant_ShotSetting
{
    public UbhBaseShot_OLD shot;
    public string path;
    /// <summary>
    /// Lets a negative acceSpeed be written; without this flag, negatives are skipped. Example:
    /// acceSpeed -0.5 with the flag set writes -0.5.
    /// </summary>
    public bool isNegAcceSpeed;
    public bool isNegAccelTurn;

    [ContextMenu("Set Defaults")]
    public void SetDefaults()
    {
        // Restores the skip values that ApplySettings checks for.
        bulletNum = -1;
        bulletSpeed = -1;
        acceSpeed = -1;
        accelTurn = -1;
        expBullNumOverride = 0;
        homingAngleSpeed = -1;
        shuffleShot_fixedGap = -1;
        wayNum = -1;
        betweenAngle = -1;
        maxBounces = -1;
    }

    public int bulletNum = -1;
    public float bulletSpeed = -1;
    public float acceSpeed = -1;
    public float accelTurn = -1;
    public float[] randomAccelTurn;

    [Tooltip("Only for HomingShot. Set -1 to ignore.")]
    public float homingAngleSpeed = -1;

    [Tooltip("Only for MGShuffleShot.")]
    public float shuffleShot_fixedGap = -1;
    public int expBullNumOverride = 0;
    public int wayNum = -1;
    public int betweenAngle = -1;
    public int maxBounces = -1;

    public void ApplySettings(UbhBaseShot_OLD ubs = null)
    {
        // A passed shot replaces the stored one, so later calls without an argument reuse it.
        if (ubs != null) shot = ubs;

        if (bulletNum > 0) shot._BulletNum = bulletNum;
        if (acceSpeed >= 0 || isNegAcceSpeed) shot._AccelerationSpeed = acceSpeed;
        if (bulletSpeed >= 0) shot._BulletSpeed = bulletSpeed;
        if (accelTurn >= 0 || isNegAccelTurn) shot._AccelerationTurn = accelTurn;

        // Applied only with exactly two values. These and the following fields are written by name
        // through MGUtils.SetVar.
        if (randomAccelTurn.Length == 2) MGUtils.SetVar(shot, "_RandomAccelTurn", randomAccelTurn);

        if (homingAngleSpeed >= 0) MGUtils.SetVar(shot, "_HomingAngleSpeed", homingAngleSpeed);

        if (shuffleShot_fixedGap >= 0) MGUtils.SetVar(shot, "fixedGap", shuffleShot_fixedGap);

        if (wayNum >= 0) MGUtils.SetVar(shot, "_WayNum", wayNum);
        if (betweenAngle >= 0) MGUtils.SetVar(shot, "_BetweenAngle", betweenAngle);
    }
}

[System.Serializable]
public class MGBossVariant_ShotCtrlSetting
{
    public float shotDelayMultMult = -1;

    public string path;
}

public class MGBossVariant : MonoBehaviour
{
    public string bossId;

    [Tooltip("Index 0: skin 3. Index 1: skin 5. Index 2: skin 7. \n" +
        "Example: { \"\", \"3,9\" } -> Ship 3 skin 5 (Predator Hawk) and Ship 9 skin 5 (Predator Terminator)")]
    public string[] pvpSkills;

    [Tooltip("{ ship, skin }, for events, drops a ship of specific skin if player lost to this boss once")]
    public int[] shipDropOnRematch;

    /// <summary>
    /// Read only when it holds exactly two values.
    /// </summary>
    public int[] idleRange;
    public float maxHP = 1000;

    public float healthMult = 1;
    public float bulletSpeedMult = 1;
    public float animSpeedMult = 1;
    public bool flyAwayEnabled = true;

    [Tooltip("-1: not changed; 0: false; 1: true")]
    public int hasDieAnim = -1;
    public bool isBossNam = false;

    [Header("DUOBOSS")]
    public int spawnCount = 1;

    /// <summary>
    /// With several copies, the first half sits at -x of this offset and the rest at +x.
    /// </summary>
    public Vector2 duoBoss_posOffset = new Vector2(1, 0);
    /// <summary>
    /// Scales each copy's waypoint x positions: 0.6 turns x = 5 into 3.
    /// </summary>
    public float duoBoss_posMult = 0.6f;

    /// <summary>
    /// When not 1, multiplies every flame's tempPerHit.
    /// </summary>
    public float tempPerHitMult = 1;

    [Tooltip("Disable shots on load")]
    public List<MGListInt> disabledShots;

    public GameObject prefab;
    public string pathPrefix;
    public MGBossVariant_ShotSetting[] shotSettings;
    public MGBossVariant_ShotCtrlSetting[] shotCtrlSettings;
    /// <summary>
    /// Child paths to deactivate, under the boss controller or, when there is no controller, under
    /// the spawned root.
    /// </summary>
    public string[] deactivatedObjects;
    /// <summary>
    /// Entries take the form "path|method"; the method is invoked with a delay of 0 on the first
    /// MonoBehaviour at that path.
    /// </summary>
    public string[] invokes;

    [Tooltip("If has 2 elements, this unit will delay a random amount of time before it starts working after spawning.")]
    public float[] spawnActionDelay;

    private GameObject instObject;

    private void Awake()
    {
        GameManager gm = GameManager.Instance;
        GamePlayMode gameMode = gm.GetGameMode();
        ApplyDifficult();
    }

    public void ApplyDifficult()
    {
        // A spawnCount of 0 or below spawns nothing. A single spawn leaves lstInstObjs empty, so
        // FixedUpdate never destroys this object for it.
        if (spawnCount == 1)
        {
            // Reuses an earlier instance when ApplyDifficult runs again.
            if (instObject == null) instObject = Instantiate(prefab);
            _ApplyDifficult();
        }
        else if (spawnCount > 1)
        {
            if (instObjects == null) instObjects = new GameObject[spawnCount];

            int layerFix = 0;
            for (int i = 0; i < instObjects.Length; i++)
            {
                if (instObjects[i] == null) instObjects[i] = Instantiate(prefab);
                instObject = instObjects[i];
                // Copies skip the MGAttachExistance link that a single spawn gets.
                _ApplyDifficult(false);

                // Uses integer half: with 3 copies, index 0 goes left and indexes 1 and 2 go
                // right. This overrides the zero local position set just before.
                if (i < instObjects.Length / 2)
                    instObjects[i].transform.position = new Vector3(-duoBoss_posOffset.x, duoBoss_posOffset.y);
                else
                    instObjects[i].transform.position = new Vector3(duoBoss_posOffset.x, duoBoss_posOffset.y);

                var waypoints = instObjects[i].GetComponentInChildren<BossMove_OLD>()
                                                 .listtranform;
                foreach (var waypoint in waypoints)
                {
                    waypoint.localPosition = new Vector3(
                        waypoint.localPosition.x * duoBoss_posMult,
                        waypoint.localPosition.y,
                        waypoint.localPosition.z);
                }

                MGBossController_OLD ctrl = instObjects[i].GetComponentInChildren<MGBossController_OLD>();

                // Left-half copies get a color change of 1 and the rest 0, overriding the
                // colorChangeAmount applied just before.
                if (ctrl != null) ctrl.SetColorChangeAmount(i < instObjects.Length / 2 ? 1 : 0);
                var renderers = instObject.transform.GetComponentsInChildren<SpriteRenderer>(true);
                if (i == 0)
                {
                    int min = int.MaxValue;
                    int max = int.MinValue;
                    foreach (var item in renderers)
                    {
                        if (item.sortingOrder < min) min = item.sortingOrder;
                        if (item.sortingOrder > max) max = item.sortingOrder;
                    }
                    // Span of the first copy's sorting orders plus one. Orders 0 to 9 give 10, so
                    // copy 1 moves to -10..-1 and copy 2 to -20..-11, and each copy draws behind
                    // the previous one without overlap.
                    layerFix = 1 + max - min;
                }
                else
                {
                    foreach (var item in renderers)
                    {
                        item.sortingOrder -= layerFix * i;
                    }
                }
            }

            List<MGBossController_OLD> bosses = new List<MGBossController_OLD>();

            foreach (var item in instObjects)
            {
                lstInstObjs.Add(item);
                bosses.Add(item.GetComponentInChildren<MGBossController_OLD>(true));
            }

            // Sibling links are set only when there are exactly two bosses.
            if (bosses.Count == 2)
            {
                bosses[0].sibling = bosses[1];
                bosses[1].sibling = bosses[0];

                if (bosses[0].grief_restoration)
                {
                    // The clone copies the first instance, stays inactive, is shared by both
                    // bosses and has no sibling. It is tracked so that this object lives on while
                    // the clone is active.
                    var cloneBoss = Instantiate(instObjects[0]);
                    cloneBoss.SetActive(false);
                    foreach (var item in bosses) item.grief_clone = cloneBoss;

                    var controller = cloneBoss.GetComponentInChildren<MGBossController_OLD>(true);
                    controller.sibling = null;

                    var campaign = cloneBoss.GetComponentInChildren<BossCampain>();
                    lstInstObjs.Add(cloneBoss);
                }
            }
        }
    }

    private List<GameObject> lstInstObjs = new List<GameObject>();
    private void FixedUpdate()
    {
        if (lstInstObjs.Count > 0)
        {
            // Destroyed objects compare equal to null in Unity, so they count as gone just like
            // inactive ones.
            isAllDes = true;
            foreach (var item in lstInstObjs)
            {
                if ((item != null) && item.activeSelf)
                {
                    isAllDes = false;
                    break;
                }
            }
            if (isAllDes)
            {
                Destroy(this.gameObject);
            }
        }
    }
    GameObject[] instObjects;
    GameObject _ApplyDifficult(bool attachExistance = true)
    {
        // Each step below depends on whether the instance has a boss controller.
        MGBossController_OLD bossController = instObject.GetComponentInChildren<MGBossController_OLD>();
        if (bossController)
        {
            if (!string.IsNullOrEmpty(bossId)) bossController.bossId = bossId;
            if (pvpSkills.Length > 0)
            {
                // Empty strings leave their slot null; for example { "", "3,9" } gives slot 0 null
                // and slot 1 the values 3 and 9.
                bossController.pvpSkills = new MGArrayInt[pvpSkills.Length];
                for (int i = 0; i < pvpSkills.Length; i++)
                {
                    if (!string.IsNullOrEmpty(pvpSkills[i]))
                    {
                        bossController.pvpSkills[i] = new MGArrayInt();
                        bossController.pvpSkills[i].array = pvpSkills[i].ToIntArray(',');
                    }
                }
                bossController.InitPvpSkills(true);
            }
            if (shipDropOnRematch.Length > 0) bossController.shipDropOnRematch = shipDropOnRematch;

            // hp is set directly first; controllers with several hp sets also get SetHp.
            bossController.hp = maxHP;

            if (bossController.isMultiHpSet)
            {
                bossController.SetHp(maxHP);
            }

            if (idleRange.Length == 2) bossController.animEvent.idleRange = idleRange;
            bossController.healthMult = healthMult;
            bossController.bulletSpeedMult = bulletSpeedMult;
            bossController.animSpeedMult = animSpeedMult;
            bossController.flyAwayEnabled = flyAwayEnabled;
            if (hasDieAnim >= 0) bossController.hasDieAnim = hasDieAnim > 0;
            foreach (var path in deactivatedObjects)
            {
                // Paths here are relative to the controller's transform, not the spawned root.
                if (!string.IsNullOrEmpty(path))
                    bossController.transform.Find(path).gameObject.SetActive(false);
            }
            bossController.SetColorChangeAmount(colorChangeAmount);
            foreach (var invoke in invokes)
            {
                if (!string.IsNullOrEmpty(invoke))
                {
                    // split[0] is the child path and split[1] the method name.
                    string[] split = invoke.Split('|');
                    bossController.transform.Find(split[0]).GetComponent<MonoBehaviour>()
                                   .Invoke(split[1], 0);
                }
            }

            instObject.transform.SetParent(this.transform);
            instObject.transform.localPosition = Vector3.zero;
            // GetOrAddComponent reuses an existing link when ApplyDifficult runs again.
            if (attachExistance) instObject.GetOrAddComponent<MGAttachExistance>().target = this.gameObject;

            if (disabledShots != null)
            {
                // Each disabledShots entry i is merged into tmpDisabledShots[i]; null entries are
                // skipped.
                bossController.InitTmpDisabledShots();
                for (int i = 0; i < disabledShots.Count; i++)
                {
                    if (disabledShots[i] != null)
                        foreach (var shot in disabledShots[i].array)
                        {
                            bossController.tmpDisabledShots[i].array.AddDistinct(shot);
                        }
                }
            }

            foreach (var set in shotSettings)
            {
                if (set == null) continue;
                if (!string.IsNullOrEmpty(set.path))
                {
                    // These paths are relative to the spawned root, with pathPrefix in front:
                    // prefix "Body/" and path "Shot1" search "Body/Shot1".
                    Transform tmpTf = instObject.transform.Find(pathPrefix + set.path);
                    if (tmpTf != null)
                    {
                        UbhBaseShot_OLD ubs = tmpTf.GetComponent<UbhBaseShot_OLD>();
                        // A shot component takes the settings directly; otherwise a group setting
                        // on the same object receives them, and with neither, nothing is applied.
                        if (ubs != null) set.ApplySettings(ubs);
                        else
                        {
                            MGShotGroupSetting groupSetting = tmpTf.GetComponent<MGShotGroupSetting>();
                            if (groupSetting != null)
                                groupSetting.Apply(set);
                        }
                    }
                    else
                        MGDebug.Log(DevId.Syvaza, "WARNING: MGBossVariant_ShotSetting invalid path: " + pathPrefix + set.path);
                }
            }

            foreach (var set in shotCtrlSettings)
            {
                if (set == null) continue;
                if (!string.IsNullOrEmpty(set.path))
                {
                    Transform tmpTf = instObject.transform.Find(pathPrefix + set.path);
                    if (tmpTf != null)
                    {
                        if (tmpTf.GetComponent<UbhShotCtrl_OLD>() != null) { }
                    }
                    else
                        MGDebug.Log(DevId.Syvaza, "WARNING: MGBossVariant_ShotCtrlSetting invalid path: " + pathPrefix + set.path);
                }
            }

            // Inactive flame children are included, so flames enabled later are scaled too.
            if (tempPerHitMult != 1)
            {
                var flames = instObject.transform.GetComponentsInChildren<MGFlameParticle>(true);
                foreach (var item in flames)
                {
                    item.tempPerHit *= tempPerHitMult;
                }
            }
        }
        else
        {
            // Only active Enemy components are found, because inactive children are not included.
            var attachToEnemy = instObject.GetComponentsInChildren<Enemy>();
            float sum = 0f;
            for (int i = 0; i < attachToEnemy.Length; i++) sum += attachToEnemy[i].hp;
            Debug.Log("Total hp old: " + sum);
            foreach (var item in attachToEnemy)
            {
                // maxHP is shared in proportion to each enemy's current hp: 300 and 100 with maxHP
                // 1000 become 750 and 250.
                item.hp = (item.hp / sum) * maxHP;
                Debug.Log("BOSSS.HP: " + item.hp);
            }
            // The deactivation, invoke and reparent steps run once for the whole object.
            foreach (var path in deactivatedObjects)
            {
                if (!string.IsNullOrEmpty(path))
                    instObject.transform.Find(path).gameObject.SetActive(false);
            }
            foreach (var invoke in invokes)
            {
                if (!string.IsNullOrEmpty(invoke))
                {
                    string[] split = invoke.Split('|');
                    instObject.transform.Find(split[0]).GetComponent<MonoBehaviour>()
                                   .Invoke(split[1], 0);
                }
            }

            instObject.transform.SetParent(this.transform);
            instObject.transform.localPosition = Vector3.zero;
            // Unlike the controller path, this always adds a new link component.
            instObject.AddComponent<MGAttachExistance>().target = this.gameObject;
        }
        return instObject;
    }

    /// <summary>
    /// Applied to the controller in _ApplyDifficult; multi-spawn copies get 1 or 0 instead right
    /// afterwards.
    /// </summary>
    public float colorChangeAmount = 0;
    bool isAllDes = false;
    private void OnDestroy()
    {
        
    }
}
