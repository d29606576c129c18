/*
 * Runs a boss fight in phases, built from child modules that each carry their own hp. Awake
 * gathers child components, creates the optional shield and death explosion, and registers the
 * modules of each phase under an id. Start builds the shot lists for each phase, scales and shares
 * out hp, applies the stat multipliers and starts a rage loop that runs once a second. In combat,
 * SwitchShotType plays shot animations chosen by GetNextShotIndex from a pool that
 * InitPhaseShotRandom refills using delay, gap and limit counters. OnChildDie handles each
 * destroyed module and, once a phase is cleared, changes phase or destroys the boss. Stun, grief,
 * larva growth, PvP skills and shared static win/loss counts all work through the same animator
 * and multiplier state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// Derives from MGBaseModule, so the boss itself holds the pooled hp, childModules and the
/// BossDes/OnChildDie hooks that this class extends through base calls.
/// </summary>
public class MGBossController_OLD : MGBaseModule
{
    /// <summary>
    /// When set, Start forces hpMult to 1, so the static MGBOSS_HP_MULT is not applied to this
    /// boss.
    /// </summary>
    public bool noExtraHpMult;
    [Tooltip("Larva state. Smaller form and less HP. Will grow into Adult state.")]
    public bool isLarva;
    public AudioSource asPlayerDieLaugh;
    public Transform pongScaleT;
    /// <summary>
    /// Invoked from OnChildDie only when the last shield generator dies while the shield is still
    /// engaged.
    /// </summary>
    public UnityEvent onShieldDown;
    /// <summary>
    /// SetAnimSpeedMult copies animSpeedMult into its moveSpeedMult. That is the plain multiplier,
    /// without the rage or grief bonuses.
    /// </summary>
    public MGBossMove_OLDPong MGBossMove_OLDPong;
    /// <summary>
    /// Awake instantiates this under shieldContainer only when no shield is assigned, and copies
    /// the container's layer and tag onto it.
    /// </summary>
    public GameObject shieldPrefab;
    public Transform shieldContainer;
    public MGShield shield;
    /// <summary>
    /// Its rotDuration is divided by the explicit spdMult given to SetAnimSpeedMult, measured from
    /// the first rotDuration seen.
    /// </summary>
    public MGBoss_Disc bossDisc;
    public AudioClip acStunStart;
    public AudioSource asStunned;
    /// <summary>
    /// ApplyStun activates these and RemoveStun deactivates them again; deactivateOnStunned gets
    /// the opposite treatment.
    /// </summary>
    public GameObject[] activateOnStunned;
    public GameObject[] deactivateOnStunned;
    public ParticleSystem[] psStunned;
    /// <summary>
    /// Only the systems that are playing when a stun starts are stopped, and RemoveStun restarts
    /// only those.
    /// </summary>
    public ParticleSystem[] psLife;
    /// <summary>
    /// While this spawner still has ships alive, InitPhaseShotRandom leaves out the one shot named
    /// by its spawnPhaseShot pair (phase, shot type).
    /// </summary>
    public MGSimpleSpawner mainSpawner;
    public bool hideHealthBars;
    public MGCloaking cloak;
    /// <summary>
    /// ObjBossDes sets their mask interaction to None when the boss explodes.
    /// </summary>
    public SpriteRenderer[] removeMaskOnDes;
    /// <summary>
    /// Update writes curPhaseDur into this text every frame as minutes and seconds.
    /// </summary>
    public Text txtPhaseTimer;
    public AudioSource asIntro;
    public AudioSource asShotSwitch;
    public AudioSource asShotSwitchBack;
    [Tooltip("Delay shot cycles before these shot got included.")]
    public MGArrayInt[] phaseShotDelay;
    [Tooltip("Shot type got excluded after a number of shots. 0 means unlimited.")]
    public MGArrayInt[] phaseShotLimit;
    [Tooltip("The gap (in cycles) between each time these shot get fired.")]
    public MGArrayInt[] phaseShotGap;
    private MGArrayInt[] curPhaseShotGap;
    /// <summary>
    /// Invoked by GetNextShotIndex before its pick, so listeners can prune extFilteredPhaseShots.
    /// </summary>
    public UnityEvent onFilterPhaseShots;
    public float curPhaseDurTotal;
    /// <summary>
    /// For each phase, the shot types still available. Start fills it with 0 to phaseShots[i]-1,
    /// and entries are removed when limits run out or when feeding modules die.
    /// </summary>
    public List<int>[] listPhaseShots;
    /// <summary>
    /// For each phase, maps a shot type to the modules whose disableShotsOnDes lists it. The shot
    /// type is removed from listPhaseShots once its module list is empty.
    /// </summary>
    public Dictionary<int, List<MGBaseModule>>[] listPhaseShotModules;
    /// <summary>
    /// Jumper modules still alive. When the last one dies, DisableJumping runs.
    /// </summary>
    private List<MGBaseModule> jumpers;
    [HideInInspector]
    public List<MGBaseModule> shieldGens;
    public Animator anim;
    /// <summary>
    /// Awake replaces this with every child Animator, inactive ones included. Speed changes and
    /// stuns apply to all of them.
    /// </summary>
    public Animator[] anims;
    public MGSpin[] mGSpins;
    public MGFadeOutLaser[] fadeOutLasers;
    public MGLaserMatrix[] allLaserMatrixes;
    /// <summary>
    /// Index into phaseObjects, phaseShots, listPhaseShots and the other per-phase arrays.
    /// </summary>
    public int currentPhase;
    /// <summary>
    /// The three phase arrays are added to phaseObjects in order. Their order across phases decides
    /// the numeric default module ids.
    /// </summary>
    public MGBaseModule[] phase0Objs;
    public MGBaseModule[] phase1Objs;
    public MGBaseModule[] phase2Objs;
    /// <summary>
    /// Objects of a phase that RefreshPhaseOnlyObjects deactivates once currentPhase has moved past
    /// it.
    /// </summary>
    public GameObject[] phase0OnlyObjs;
    public GameObject[] phase1OnlyObjs;
    public GameObject[] phase2OnlyObjs;
    /// <summary>
    /// ObjBossDes replaces each entry with a wrapper object centred on the piece. The pieces are
    /// then flung by physics and shrunk, and CleanUpExplosion destroys them.
    /// </summary>
    public GameObject[] deadExpPieces;
    public Transform explosionCenter;
    public ParticleSystem effectDeadExplosion;
    public GameObject prefabDeadExplosion;
    [HideInInspector]
    public BossMove_OLD bossMove;
    [HideInInspector]
    public MGBossMove_OLD MGBossMove_OLD;
    [HideInInspector]
    public MGAnimEvent animEvent;
    [HideInInspector]
    public MGSpawner[] spawners;
    public bool isJumping;
    /// <summary>
    /// The pool of shot types for the current cycle. Each pick removes one entry, and the pool is
    /// rebuilt once it is empty.
    /// </summary>
    private List<int> phaseShotRandom;
    public bool manualMainShot;
    [Space]
    public bool isUsingBeam;
    /// <summary>
    /// Disabled in OnDestroy.
    /// </summary>
    public SortingGroup[] sortingGroups;
    /// <summary>
    /// Zero means not raging. While raging, PerSecond adds angryIncrAnim and angryIncrBullet to
    /// these every second, and the rates are added to the speed multipliers.
    /// </summary>
    private float curAngryRateAnim;
    private float curAngryRateBullet;
    /// <summary>
    /// Read once from the main anim, the first time SetAnimSpeedMult finds it zero. It is the base
    /// speed for every animator in anims.
    /// </summary>
    private float oriAnimSpeed;
    private float oriMoveDurMult;
    private float oriJumpDur;
    /// <summary>
    /// Found and their pitches cached on the first SetAnimSpeedMult run without a screenshot
    /// manager. Pitch is then always scaled from the cached value.
    /// </summary>
    private AudioSource[] audioSources;
    private BossMinimove miniMove;
    private float oriRotSpeed;
    private float oriNonLerp;
    private UbhShotCtrl_OLD[] shotCtrls;
    private MGAnimGroup[] animGrps;
    private MGAnimFire[] animFires;
    private MGShuffleShot[] shuffleShots;
    private MGBombDetonator[] detonators;
    private Dictionary<AudioSource, float> oriPitch;
    /// <summary>
    /// Bullet speeds of every child shot, inactive ones included, as they were at the first
    /// SetBulletSpeedMult call.
    /// </summary>
    private Dictionary<UbhBaseShot_OLD, float> oriBulletSpeed;
    /// <summary>
    /// Set by the multiplayer and boss-world hp setters, and by SetHp. Once set, Start skips its
    /// own hp scaling and distribution.
    /// </summary>
    public bool isMultiHpSet;

    public bool canTakeDamage
    {
        get { return false; }
        set
        {
            foreach (MGBaseModule childModule in childModules)
            {
            }
        }
    }

    /// <summary>
    /// On sets both rates to one increment so PerSecond starts growing them. Off zeroes them but
    /// does not reapply the multipliers; that waits for the next SetAnimSpeedMult or
    /// SetBulletSpeedMult call.
    /// </summary>
    public void SetAngry(bool isOn)
    {
        curAngryRateAnim = isOn ? angryIncrAnim: 0;
        curAngryRateBullet = isOn ? angryIncrBullet: 0;
    }


    /// <summary>
    /// Starts a fresh copy of itself after each one-second wait, so it runs for as long as this
    /// component can run coroutines. Each tick, while raging, it reapplies the multipliers at the
    /// current rate and then raises it. With angryIncrAnim 0.01, tick n applies a bonus of n×0.01,
    /// so after 10 ticks the animators run at 1.10× their base speed when animSpeedMult is 1. The
    /// bullet rate grows only while the anim rate is positive.
    /// </summary>
    private IEnumerator PerSecond()
    {
        if (curAngryRateAnim > 0)
        {
            SetAnimSpeedMult(0);
            SetBulletSpeedMult(-1);
            curAngryRateAnim += angryIncrAnim;
            curAngryRateBullet += angryIncrBullet;
        }

        yield return new WaitForSeconds(1);
        StartCoroutine(PerSecond());
    }

    /// <summary>
    /// Calls each setter with its default argument, so hp, bullet and animation speeds are rebuilt
    /// from the multipliers already stored.
    /// </summary>
    public void ApplyStatMult()
    {
        SetHPMult();
        SetBulletSpeedMult();
        SetAnimSpeedMult();
    }

    /// <summary>
    /// Passing 0 keeps the current healthMult; a new one scales every child module's hp by its
    /// ratio to the old one. Boss hp and maxHp are always rebuilt as the sum of the child modules.
    /// </summary>
    public void SetHPMult(float mult = 0)
    {
        if (mult > 0)
        {
            foreach (MGBaseModule childModule in childModules)
            {
                // Each module keeps its hp fraction. Going from healthMult 1 to 2 turns maxHp 100
                // and hp 40 into 200 and 80.
                childModule.maxHp *= mult / healthMult;
                childModule.hp *= mult / healthMult;
            }
            healthMult = mult;
        }

        float totalMaxHp = 0;
        float totalHp = 0;

        // The boss's own hp is the sum over the child modules and does not depend on what hp was
        // before.
        foreach (MGBaseModule childModule in childModules)
        {
            totalMaxHp += childModule.maxHp;
            totalHp += childModule.hp;
        }

        maxHp = totalMaxHp;
        hp = totalHp;

        foreach (MGSpawner spawner in spawners)
        {
            spawner.healthMult = healthMult;
        }
    }

    /// <summary>
    /// Negative means keep the current multiplier; 0 is an accepted value. Every shot's bullets fly
    /// at its own speed times the base multiplier plus rage plus grief bonus.
    /// </summary>
    public void SetBulletSpeedMult(float spdMult = -1)
    {
        if (spdMult >= 0)
        {
            bulletSpeedMult = spdMult;
        }

        // Original speeds are cached once so repeated calls multiply from the original, not the
        // previous result.
        if (oriBulletSpeed == null)
        {
            oriBulletSpeed = new Dictionary<UbhBaseShot_OLD, float>();
            foreach (UbhBaseShot_OLD shot in GetComponentsInChildren<UbhBaseShot_OLD>(true))
            {
                oriBulletSpeed[shot] = shot._BulletSpeed;
            }
        }

        // The terms add rather than multiply. With base 1, rage 0.05 and grief 0.5, the multiplier
        // is 1.55, so a shot with an original speed of 4 fires at 6.2.
        float combinedMult = bulletSpeedMult + curAngryRateBullet + (isGriefing ? grief_bulletSpdIncr : 0);
        foreach (KeyValuePair<UbhBaseShot_OLD, float> entry in oriBulletSpeed)
        {
            entry.Key._BulletSpeed = entry.Value * combinedMult;
        }
    }

    /// <summary>
    /// A value of 0 or less keeps animSpeedMult. The combined multiplier (base plus rage plus
    /// grief) sets animator speed and audio pitch. Its inverse scales laser durations, shot delays
    /// and detonator and shuffle gaps, so at 2 each of those timings halves to 0.5.
    /// </summary>
    public void SetAnimSpeedMult(float spdMult = 0)
    {
        if (spdMult > 0)
        {
            animSpeedMult = spdMult;
        }

        if (oriAnimSpeed == 0)
        {
            oriAnimSpeed = anim.speed;
        }

        float combinedMult = animSpeedMult + curAngryRateAnim + (isGriefing ? grief_animSpdIncr: 0);
        foreach (Animator animator in anims)
        {
            // A stunned animator stays still; RemoveStun gives it the new speed.
            if (preStun_animSpeed.ContainsKey(animator)) preStun_animSpeed[animator] = oriAnimSpeed * combinedMult;
            else animator.speed = oriAnimSpeed * combinedMult;
        }

        // These component caches are looked up again only while they are null or empty, so
        // children added later are picked up only if nothing was found before.
        if (shotCtrls == null || shotCtrls.Length == 0)
        {
            shotCtrls = gameObject.GetComponentsInChildren<UbhShotCtrl_OLD>();
        }

        float invCombinedMult = 1f / combinedMult;

        foreach (MGFadeOutLaser fadeOutLaser in fadeOutLasers)
        {
            if (fadeOutLaser != null)
            {
                fadeOutLaser.durationMult = invCombinedMult;
            }
        }

        foreach (MGLaserMatrix laserMatrix in allLaserMatrixes)
        {
            laserMatrix.timeMult = invCombinedMult;
        }

        if (animGrps == null || animGrps.Length == 0)
        {
            animGrps = gameObject.GetComponentsInChildren<MGAnimGroup>();
        }
        foreach (MGAnimGroup animGrp in animGrps)
        {
            animGrp.shotDelayMult = invCombinedMult;
        }

        if (animFires == null || animFires.Length == 0)
        {
            animFires = gameObject.GetComponentsInChildren<MGAnimFire>();
        }
        foreach (MGAnimFire animFire in animFires)
        {
            animFire.shotDelayMult = invCombinedMult;
        }

        if (bossMove == null)
        {
            bossMove = GetComponentInChildren<BossMove_OLD>(true);
        }

        if (MGBossMove_OLD == null)
        {
            MGBossMove_OLD = GetComponentInChildren<MGBossMove_OLD>(true);
        }

        // The jump duration is captured once, the first time a move component is present.
        if (oriJumpDur == 0 && MGBossMove_OLD != null)
        {
            oriJumpDur = MGBossMove_OLD.jumpDuration;
        }

        // Pitch is left untouched while a screenshot manager instance exists.
        if (MGScreenshotManager.instance == null)
        {
            if (audioSources == null || audioSources.Length == 0)
            {
                audioSources = gameObject.GetComponentsInChildren<AudioSource>(true);
                oriPitch = new Dictionary<AudioSource, float>();
                foreach (AudioSource audio in audioSources)
                {
                    oriPitch[audio] = audio.pitch;
                }
            }

            foreach (AudioSource audio in audioSources)
            {
                audio.pitch = oriPitch[audio] * combinedMult;
            }
        }

        if (miniMove == null)
        {
            miniMove = gameObject.GetComponentInChildren<BossMinimove>(true);
        }

        // This uses the argument rather than the combined multiplier and is skipped for 0, which
        // is the default in the PerSecond and ApplyStatMult calls. A value of -1 in oriDiscRotDur
        // means the base rotDuration has not been captured yet.
        if (bossDisc != null && spdMult != 0)
        {
            if (oriDiscRotDur < 0)
            {
                oriDiscRotDur = bossDisc.rotDuration;
            }
            bossDisc.rotDuration = oriDiscRotDur / spdMult;
        }

        if (MGBossMove_OLDPong != null)
        {
            MGBossMove_OLDPong.moveSpeedMult = animSpeedMult;
        }

        // shuffleShots and detonators are assigned in Awake, so this method expects to run after
        // Awake.
        if (shuffleShots.Length != 0)
        {
            foreach (MGShuffleShot shuffleShot in shuffleShots)
            {
                shuffleShot.fixedGapMult = invCombinedMult;
            }
        }

        if (detonators.Length != 0)
        {
            foreach (MGBombDetonator detonator in detonators)
            {
                detonator.gapMult = invCombinedMult;
            }
        }
    }

    /// <summary>
    /// Makes the current hp the new maximum, then gives each module with a positive
    /// parentHealthShare that fraction of it as full hp. With hp 1000 and a share of 0.25, a module
    /// gets 250 out of 250. Modules with isMaxHPFixed are skipped unless forced, and modules with a
    /// share of 0 are left alone. Boss hp is not recomputed from the children afterwards.
    /// </summary>
    public void DistributeHealth(bool forced = false)
    {
        Debug.Log("DISTRIBUTE HEALTH; forced: " + forced);
        maxHp = hp;
        foreach (MGBaseModule module in childModules)
        {
            if (!module.isMaxHPFixed || forced)
            {
                if (module.parentHealthShare > 0)
                {
                    module.maxHp = hp * module.parentHealthShare;
                    module.hp = module.maxHp;
                    Debug.Log("Distribute health: " + module.name + ": " + module.hp);
                }
            }
        }
    }

    public void ApplyConfig(string config)
    {
    }

    /// <summary>
    /// Health is shared out before the per-module data is applied. Modules are looked up by id in
    /// allModules, which InitPhaseObjects fills. An id that is not there makes the Dictionary
    /// indexer throw.
    /// </summary>
    public void Multi_SetBossData(MGBossData bData)
    {
        hp = maxHp = bData.totalHP;
        DistributeHealth();
        foreach (MGModuleData moduleData in bData.moduleDatas)
        {
            allModules[moduleData.id].Multi_SetModuleData(moduleData);
        }
    }

    /// <summary>
    /// The total is the sum of the currentHP entries, matched to childModules by index. Entries
    /// beyond childModules are ignored. Modules without an entry keep the hp DistributeHealth gives
    /// them, while the rest are then overwritten with their reported hp.
    /// </summary>
    public void Multi_SetBossHP(long totalHP, long[] currentHP)
    {
        totalHP = 0;
        for (int i = 0; i < childModules.Length; i++)
        {
            if (currentHP.Length > i)
            {
                totalHP += currentHP[i];
            }
        }
        Debug.LogError("SET BOSS TOTAL HP: " + totalHP);
        hp = maxHp = totalHP;
        DistributeHealth();

        for (int i = 0; i < childModules.Length; i++)
        {
            if (currentHP.Length > i)
            {
                childModules[i].hp = currentHP[i];
                Debug.LogError("SET BOSS PART HP: " + childModules[i].name + ": " + currentHP[i]);
            }
        }

        isMultiHpSet = true;
    }

    public long[] Multi_GetDamageTaken()
    {
        long[] result = new long[childModules.Length];
        for (int i = 0; i < childModules.Length; i++)
        {
        }
        return result;
    }

    /// <summary>
    /// Child hp in childModules order, truncated to long.
    /// </summary>
    public long[] Multi_GetBossHP()
    {
        long[] result = new long[childModules.Length];
        for (int i = 0; i < childModules.Length; i++)
        {
            result[i] = (long)childModules[i].hp;
        }
        return result;
    }

    /// <summary>
    /// Sets each child's share to its part of the total child hp. Children with 300 and 100 hp get
    /// 0.75 and 0.25. The boss hp and maxHp become that total. A total of 0 gives NaN shares, since
    /// float 0/0 is NaN.
    /// </summary>
    public void DebugSetHealthShare()
    {
        float totalChildHp = 0;
        foreach (MGBaseModule child in childModules)
        {
            totalChildHp += child.hp;
        }

        Debug.Log("HEALTH SHARE: TOTAL HP: " + totalChildHp);

        foreach (MGBaseModule child in childModules)
        {
            child.parentHealthShare = child.hp / totalChildHp;
            Debug.Log(child.name + ": " + child.parentHealthShare.ToString("F3"));
        }

        hp = totalChildHp;
        maxHp = totalChildHp;
    }

    /// <summary>
    /// Rebuilds the pool for one shot cycle of the current phase. Shot type 0 never enters it. A
    /// gap counter above zero is counted down and blocks the shot; at zero it is reset to the
    /// configured gap and the shot is allowed. With a gap of 2 the shot is blocked on cycles one
    /// and two and allowed on cycle three. A positive delay also blocks the shot while counting
    /// down, and it is decremented even when the gap has already blocked it.
    /// </summary>
    public void InitPhaseShotRandom()
    {
        expiredPhaseShots.Clear();
        phaseShotRandom = new List<int>();
        bool stop2ndChecks;
        foreach (int shotType in listPhaseShots[currentPhase])
        {
            if (shotType == 0) { continue; }

            stop2ndChecks = false;
            if (currentPhase < phaseShotGap.Length && shotType < phaseShotGap[currentPhase].array.Length)
            {
                if (curPhaseShotGap[currentPhase].array[shotType] > 0)
                {
                    curPhaseShotGap[currentPhase].array[shotType]--;
                    stop2ndChecks = true;
                }
                else
                {
                    curPhaseShotGap[currentPhase].array[shotType] = phaseShotGap[currentPhase].array[shotType];
                }
            }

            if (currentPhase < phaseShotDelay.Length && shotType < phaseShotDelay[currentPhase].array.Length && phaseShotDelay[currentPhase].array[shotType] > 0)
            {
                phaseShotDelay[currentPhase].array[shotType]--;
                stop2ndChecks = true;
            }

            // Limits are counted only in cycles where the shot is not blocked. When a limit
            // reaches zero the shot is still used this cycle but is taken out of listPhaseShots
            // for good. A limit that starts at 0 is never counted, which makes it unlimited.
            if (!stop2ndChecks)
            {
                if (currentPhase < phaseShotLimit.Length && shotType < phaseShotLimit[currentPhase].array.Length && phaseShotLimit[currentPhase].array[shotType] > 0)
                {
                    phaseShotLimit[currentPhase].array[shotType]--;
                    if (phaseShotLimit[currentPhase].array[shotType] == 0)
                    {
                        expiredPhaseShots.Add(shotType);
                    }
                }

                if (mainSpawner == null || mainSpawner.spawnPhaseShot.Length != 2 || mainSpawner.spawnPhaseShot[0] != currentPhase || mainSpawner.spawnPhaseShot[1] != shotType || mainSpawner.GetAliveShipCount() == 0)
                {
                    phaseShotRandom.Add(shotType);
                }
            }
        }

        // Removal happens after the loop because listPhaseShots[currentPhase] is the collection
        // being enumerated above.
        foreach (int expired in expiredPhaseShots)
        {
            listPhaseShots[currentPhase].Remove(expired);
        }

        FilterTmpDisabledShots();
    }

    /// <summary>
    /// Takes out of the pool any shot listed as temporarily disabled for the current phase.
    /// InitTmpDisabledShots guarantees a list for each phase index in phaseShots.
    /// </summary>
    public void FilterTmpDisabledShots()
    {
        if (phaseShotRandom != null)
        {
            foreach (int shotType in tmpDisabledShots[currentPhase].array)
            {
                if (phaseShotRandom.Contains(shotType))
                {
                    phaseShotRandom.Remove(shotType);
                }
            }
        }
    }

    /// <summary>
    /// Refills the pool when it is empty, then returns -1 if nothing is left after filtering. When
    /// permaFilterPhaseShots is true, extFilteredPhaseShots is the pool itself, so a listener's
    /// pruning persists; otherwise the listener prunes a copy. In sequential mode the pick is the
    /// entry after currentShotTypeIndex, wrapping to the first. With [1,3,4], a current of 3 gives
    /// 4, a current of 4 gives 1, and a current that is not listed gives 1.
    /// </summary>
    public int GetNextShotIndex()
    {
        int result = 0;
        if (phaseShotRandom == null || phaseShotRandom.Count == 0)
        {
            InitPhaseShotRandom();
        }

        if (!permaFilterPhaseShots)
        {
            extFilteredPhaseShots = new List<int>(phaseShotRandom);
        }
        else
        {
            extFilteredPhaseShots = phaseShotRandom;
        }

        onFilterPhaseShots?.Invoke();

        if (extFilteredPhaseShots.Count == 0)
        {
            return -1;
        }

        int rand = 0;
        if (useRandomShot)
        {
            rand = UnityEngine.Random.Range(0, extFilteredPhaseShots.Count);
        }
        else
        {
            rand = extFilteredPhaseShots.IndexOf(currentShotTypeIndex);
            if (rand >= 0 && rand < extFilteredPhaseShots.Count - 1)
            {
                rand++;
            }
            else
            {
                rand = 0;
            }
        }
        result = extFilteredPhaseShots[rand];

        // The pick leaves the pool, so no shot repeats within a cycle until the next refill.
        if (phaseShotRandom.Contains(result))
        {
            phaseShotRandom.Remove(result);
        }
        return result;
    }

    void OnDestroy()
    {
        for (int i = 0; i < sortingGroups.Length; i++)
        {
            sortingGroups[i].enabled = false;
        }

        // Pairs with the registration in Awake, so instances lists only live controllers.
        instances.RemoveSafely(this);
    }

    /// <summary>
    /// Runs before Start. It registers the instance, sets up children and the per-phase module
    /// tables, and hides the boss hp bar's parent object.
    /// </summary>
    protected void Awake()
    {
        instances.AddDistinct(this);
        if (shield == null && shieldPrefab != null && shieldContainer != null)
        {
            shield = Instantiate(shieldPrefab).GetComponent<MGShield>();
            shield.transform.SetParent(shieldContainer);
            shield.transform.ZeroToParent();
            shield.gameObject.layer = shieldContainer.gameObject.layer;
            shield.gameObject.tag = shieldContainer.gameObject.tag;
        }

        // A deep copy, so the running gap counters count down without touching the configured
        // phaseShotGap arrays.
        curPhaseShotGap = new MGArrayInt[phaseShotGap.Length];
        for (int i = 0; i < phaseShotGap.Length; i++)
        {
            if (phaseShotGap[i] != null)
            {
                curPhaseShotGap[i] = new MGArrayInt();
                curPhaseShotGap[i].array = new int[phaseShotGap[i].array.Length];
                for (int j = 0; j < phaseShotGap[i].array.Length; j++)
                {
                    curPhaseShotGap[i].array[j] = phaseShotGap[i].array[j];
                }
            }
        }

        InitTmpDisabledShots();

        // The explosion is placed under the main animator's parent at its position, so anim must
        // be assigned whenever prefabDeadExplosion is.
        if (effectDeadExplosion == null && prefabDeadExplosion != null)
        {
            effectDeadExplosion = Instantiate(prefabDeadExplosion).GetComponent<ParticleSystem>();
            effectDeadExplosion.transform.SetParent(anim.transform.parent);
            effectDeadExplosion.transform.position = anim.transform.position;
        }

        anims = GetComponentsInChildren<Animator>(true);
        mGSpins = GetComponentsInChildren<MGSpin>(true);

        if (MGBossMove_OLD == null)
        {
            MGBossMove_OLD = GetComponentInChildren<MGBossMove_OLD>(true);
        }

        if (MGBossMove_OLD != null)
        {
            MGBossMove_OLD.owner = this;
            if (MGBossMove_OLD.miniMove == null)
            {
                MGBossMove_OLD.miniMove = GetComponentInChildren<BossMinimove>();
            }
        }

        if (animEvent == null)
        {
            animEvent = GetComponentInChildren<MGAnimEvent>(true);
        }
        
        foreach (MGAnimEvent animEvent in GetComponentsInChildren<MGAnimEvent>(true))
        {
            animEvent.owner = this;
        }

        spawners = GetComponentsInChildren<MGSpawner>(true);
        foreach (MGSpawner spawner in spawners)
        {
            spawner.owner = this;
        }

        allLaserMatrixes = GetComponentsInChildren<MGLaserMatrix>(true);

        shuffleShots = GetComponentsInChildren<MGShuffleShot>(true);

        detonators = GetComponentsInChildren<MGBombDetonator>(true);

        InitPhaseObjects();
        if (hpBoss.transform != null && hpBoss.transform.parent != null)
        {
            hpBoss.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds phaseObjects, phaseOnlyObjects and allModules from the three phase arrays. Modules
    /// without an id get a running number across all phases: with three modules in phase 0, the
    /// first module of phase 1 becomes "3". A duplicate id makes Dictionary.Add throw, and a null
    /// phase array breaks the loop.
    /// </summary>
    public void InitPhaseObjects()
    {
        phaseObjects = new List<MGBaseModule[]>();
        phaseOnlyObjects = new List<GameObject[]>();
        allModules = new Dictionary<string, MGBaseModule>();

        phaseObjects.Add(phase0Objs);
        phaseObjects.Add(phase1Objs);
        phaseObjects.Add(phase2Objs);

        phaseOnlyObjects.Add(phase0OnlyObjs);
        phaseOnlyObjects.Add(phase1OnlyObjs);
        phaseOnlyObjects.Add(phase2OnlyObjs);

        int i = 0;
        int phaseIndex = 0;
        foreach (MGBaseModule[] phase in phaseObjects)
        {
            foreach (MGBaseModule part in phase)
            {
                if (string.IsNullOrEmpty(part.moduleId))
                {
                    part.moduleId = i.ToString();
                }
                part.myPhase = phaseIndex;
                allModules.Add(part.moduleId, part);
                i++;
            }
            phaseIndex++;
        }

        // The boss and each part link their children and find their hit boxes before any damage.
        Init();
        foreach (MGBaseModule module in allModules.Values)
        {
            module.Init();
        }
    }

    /// <summary>
    /// When modules cannot die, boss death follows the pooled hp here instead of module deaths in
    /// OnChildDie.
    /// </summary>
    public void OnModuleGetHit(MGBaseModule module)
    {
        if (!modulesCanDie && hp <= 0)
        {
            BossDes();
        }
    }

    /// <summary>
    /// Only phases before currentPhase are affected. Objects of the current and later phases are
    /// neither hidden nor shown here.
    /// </summary>
    public void RefreshPhaseOnlyObjects()
    {
        for (int i = 0; i < phaseOnlyObjects.Count; i++)
        {
            if (phaseOnlyObjects[i] != null && i < currentPhase)
            {
                foreach (GameObject obj in phaseOnlyObjects[i])
                {
                    if (obj != null)
                    {
                        obj.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// disablePrevPhasesFlashes is a private field initialised to true. With it set, modules of
    /// earlier phases lose their hit boxes, so they can no longer register hits.
    /// </summary>
    public void RefreshDeadFlashes()
    {
        if (!disablePrevPhasesFlashes) { return; }
        for (int i = 0; i < phaseObjects.Count; i++)
        {
            if (phaseObjects[i] != null && i < currentPhase)
            {
                foreach (MGBaseModule obj in phaseObjects[i])
                {
                    if (obj != null && obj.hitBox != null)
                    {
                        obj.hitBox.enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs once per instance because of the flag. It pads tmpDisabledShots to one list per entry
    /// in phaseShots and keeps any serialized lists already there.
    /// </summary>
    public void InitTmpDisabledShots()
    {
        if (tmpDisabledShotsInited)
        {
            return;
        }
        MGDebug.Log(DevId.Thanh, "InitTmpDisabledShots");
        tmpDisabledShotsInited = true;
        if (tmpDisabledShots == null)
        {
            tmpDisabledShots = new List<MGListInt>();
        }

        for (int i = 0; i < phaseShots.Length; i++)
        {
            if (tmpDisabledShots.Count <= i)
            {
                tmpDisabledShots.Add(new MGListInt());
            }
            else if (tmpDisabledShots[i] == null)
            {
                tmpDisabledShots[i] = new MGListInt();
            }
        }
    }

    /// <summary>
    /// Order matters here. Hp is scaled and shared out before ApplyStatMult sums the children, and
    /// per-phase shot lists exist before modules register under them. With hpMult 1.8, healthMult 1
    /// and hp 1000, the boss starts at 1800, which DistributeHealth then spreads by share.
    /// </summary>
    protected void Start()
    {
        base.Start();

        currentPhase = 0;
        if (anim != null)
        {
            anim.SetBool("flyAwayEnabled", flyAwayEnabled);
        }
        listPhaseShots = new List<int>[phaseShots.Length];
        for (int i = 0; i < phaseShots.Length; i++)
        {
            listPhaseShots[i] = new List<int>();
            for (int j = 0; j < phaseShots[i]; j++)
            {
                listPhaseShots[i].Add(j);
            }
        }

        if (!modulesCanDie || noExtraHpMult)
        {
            hpMult = 1;
        }

        if (!isMultiHpSet)
        {
            hp = maxHp = hpMult * healthMult * hp;
            DistributeHealth();
        }

        ApplyStatMult();

        jumpers = new List<MGBaseModule>();
        phaseMainShots = new List<List<MGBaseModule>>();
        listPhaseShotModules = new Dictionary<int, List<MGBaseModule>>[listPhaseShots.Length];
        for (int i = 0; i < listPhaseShotModules.Length; i++)
        {
            listPhaseShotModules[i] = new Dictionary<int, List<MGBaseModule>>();
        }

        for (int p = 0; p < phaseObjects.Count; p++)
        {
            phaseMainShots.Add(new List<MGBaseModule>());
        }

        for (int phaseIndex = 0; phaseIndex < phaseObjects.Count; phaseIndex++)
        {
            MGBaseModule[] phase = phaseObjects[phaseIndex];
            foreach (MGBaseModule part in phase)
            {
                part.parentBossController = this;
                part.InitModule();
                if (prefabBurning != null && part.prefabBurning == null)
                {
                    part.prefabBurning = prefabBurning;
                }

                // Every phase module is registered under the roles it declares. phaseMainShot is
                // used as an index into phaseMainShots, so it must be lower than the phase count.
                if (part.isJumper)
                {
                    jumpers.Add(part);
                }

                if (part.isShieldGen)
                {
                    shieldGens.Add(part);
                }

                if (part.phaseMainShot >= 0)
                {
                    phaseMainShots[part.phaseMainShot].Add(part);
                }

                // Indexed by the phase the module sits in, which matches the myPhase that
                // InitPhaseObjects assigned. OnChildDie relies on that match.
                foreach (int shotIndex in part.disableShotsOnDes)
                {
                    if (!listPhaseShotModules[phaseIndex].ContainsKey(shotIndex))
                    {
                        listPhaseShotModules[phaseIndex].Add(shotIndex, new List<MGBaseModule>());
                    }
                    listPhaseShotModules[phaseIndex][shotIndex].Add(part);
                }
            }
        }

        InitPool();

        if (asIntro != null)
        {
            asIntro.Play(2205);
        }

        RefreshPhaseDuration();
        StartCoroutine(PerSecond());
    }

    /// <summary>
    /// Only a positive configured duration starts a timer. Otherwise curPhaseDur keeps its value,
    /// which after an expiry is -1, so no timer runs.
    /// </summary>
    void RefreshPhaseDuration()
    {
        if (phaseDuration.Length > currentPhase && phaseDuration[currentPhase] > 0)
        {
            curPhaseDur = phaseDuration[currentPhase];
            curPhaseDurTotal = curPhaseDur;
        }
    }

    /// <summary>
    /// Entries without a prefab are skipped. Each remaining entry is constructed before the pool is
    /// created from it.
    /// </summary>
    void InitPool()
    {
        for (int i = 0; i < objsToPool.Count; i++)
        {
            if (objsToPool[i].prefab == null)
            {
                continue;
            }
            objsToPool[i].inspectorInstanceConstructor();
            PoolUtils.Pool.CreatePrefabPool(objsToPool[i]);
        }
    }

    public void ReleaseAllAnimOverrides()
    {
        foreach (MGBaseModule[] phase in phaseObjects)
        {
            foreach (MGBaseModule module in phase)
            {
                module.ReleaseAnimOverride();
            }
        }
    }

    /// <summary>
    /// Without the includeInactive argument, GetComponentsInChildren skips inactive objects, so
    /// shots on inactive children stay enabled. The same applies in StopAllMovements.
    /// </summary>
    public void StopAllWeapons()
    {
        UbhBaseShot_OLD[] shots = GetComponentsInChildren<UbhBaseShot_OLD>();
        foreach (UbhBaseShot_OLD shot in shots)
        {
            shot.enabled = false;
        }
    }

    public void StopAllMovements()
    {
        BossMove_OLD[] bossMoves = GetComponentsInChildren<BossMove_OLD>();
        foreach (BossMove_OLD move in bossMoves)
        {
            move.enabled = false;
        }

        BossMinimove[] miniMoves = GetComponentsInChildren<BossMinimove>();
        foreach (BossMinimove move in miniMoves)
        {
            move.enabled = false;
        }
    }

    /// <summary>
    /// Empty when the animator's own object is inactive or layer 0 has no clip playing. Callers
    /// compare against it before calling Play, to avoid restarting a state.
    /// </summary>
    public string currentClipName
    {
        get
        {
            if (!anim.gameObject.activeSelf)
            {
                return "";
            }

            AnimatorClipInfo[] clipInfos = anim.GetCurrentAnimatorClipInfo(0);
            return clipInfos.Length > 0 ? clipInfos[0].clip.name : "";
        }
    }

    /// <summary>
    /// The timer counts down while positive. On the first frame at or below zero it is set to -1
    /// and the phase advances exactly once, and -1 then means no timer. For example, 0.01 minus a
    /// frame of 0.016 gives -0.006, which triggers the change on the next frame.
    /// </summary>
    protected void Update()
    {
        if (curPhaseDur > 0)
        {
            curPhaseDur -= Time.deltaTime;
        }
        else if (curPhaseDur > -1)
        {
            curPhaseDur = -1f;
            ChangePhase(currentPhase + 1);
        }

        if (txtPhaseTimer != null)
        {
            TimeSpan t = TimeSpan.FromSeconds(curPhaseDur);
            txtPhaseTimer.text = t.Minutes.ToString("D2") + ":" + t.Seconds.ToString("D2");
        }
    }

    /// <summary>
    /// Ignores a target past the configured phases or with no modules. For any phase after the
    /// first, a successful FlyAway takes over and nothing else happens. KillCurrentPhase runs
    /// before currentPhase changes, so it kills the phase being left. Rage from phaseAngry is
    /// applied only if the boss is not already raging, so ongoing rage carries over.
    /// </summary>
    public void ChangePhase(int toPhase)
    {
        if (phaseObjects.Count <= toPhase || phaseObjects[toPhase].Length == 0)
        {
            return;
        }

        if (toPhase > 0 && FlyAway())
        {
            return;
        }

        KillCurrentPhase(false);
        mainShotCount = 0;

        anim.SetInteger("phase", toPhase);
        ReleaseAllAnimOverrides();

        currentPhase = toPhase;
        if (phaseObjects != null && phaseObjects.Count >= toPhase + 1 && phaseObjects[toPhase] != null)
        {
            foreach (var module in phaseObjects[toPhase])
            {
                module.gameObject.SetActive(true);
            }
        }

        RefreshPhaseOnlyObjects();
        RefreshDeadFlashes();
        InitPhaseShotRandom();
        RefreshPhaseDuration();

        if (curAngryRateAnim <= 0 && curAngryRateBullet <= 0 && phaseAngry.Length > currentPhase)
        {
            SetAngry(phaseAngry[currentPhase]);
        }
    }

    /// <summary>
    /// Zeroes the jump rates for three phases.
    /// </summary>
    public void DisableJumping()
    {
        jumpRate = new float[3];
        isJumping = false;
    }

    /// <summary>
    /// The animator's isShielded flag is set even when there is no shield object.
    /// </summary>
    public void EngageShield(bool engaged)
    {
        if (shield != null)
        {
            shield.Engage(engaged);
        }
        anim.SetBool("isShielded", engaged);
    }

    /// <summary>
    /// After enableShotDelay, the shot is re-enabled only if the boss is still in the phase where
    /// the module died.
    /// </summary>
    IEnumerator DelayEnableShot(int shotIndex, int phaseIndex)
    {
        yield return new WaitForSeconds(enableShotDelay);
        if (phaseIndex == currentPhase && tmpDisabledShots[currentPhase].array.Contains(shotIndex))
        {
            tmpDisabledShots[currentPhase].array.Remove(shotIndex);
        }
    }

    public void CancelAllDynamicShots()
    {
    }

    /// <summary>
    /// Each effect is keyed by fields on the dying module. These cover its animator flag, jumper
    /// and shield roles, the shots it fed, its delayed shot enabling and death animation, and the
    /// phase-clear check that can change phase or end the boss.
    /// </summary>
    public override void OnChildDie(MGBaseModule child)
    {
        base.OnChildDie(child);

        // An animator parameter with the child's name is cleared when it exists.
        if (MGExtensionMethods.HasParameter(anim, child.name))
        {
            anim.SetBool(child.name, false);
        }

        if (childDesCancelDynShots)
        {
            CancelAllDynamicShots();
        }

        if (child.isJumper)
        {
            if (jumpers.Contains(child))
            {
                jumpers.Remove(child);
            }

            if (jumpers.Count == 0)
            {
                DisableJumping();
            }
        }

        if (child.isShieldGen)
        {
            if (shieldGens.Contains(child))
            {
                shieldGens.Remove(child);
            }

            if (shieldGens.Count == 0)
            {
                if (shield != null && shield.isEngaged && onShieldDown != null)
                {
                    onShieldDown.Invoke();
                }
                EngageShield(false);
            }
        }

        if (child.invokeOnDes != null)
        {
            child.invokeOnDes.Invoke();
        }

        if (child.phaseMainShot >= 0 && phaseMainShots[child.phaseMainShot].Contains(child))
        {
            phaseMainShots[child.phaseMainShot].Remove(child);
        }

        // Read before any Play call below, so the comparisons use the state at the moment of
        // death.
        string clipName = currentClipName;

        if (MGScreenshotManager.instance == null)
        {
            // If modules A and B both list shot 2 in phase 1, A's death leaves [B] and the shot
            // stays available. B's death removes shot 2, clears the bool P1_S2, and may play the
            // current shot's _Out state. The pool is then rebuilt for the current phase, which
            // also uses up one cycle of its gap and delay counters.
            foreach (int shotType in child.disableShotsOnDes)
            {
                if (listPhaseShotModules[child.myPhase][shotType].Contains(child))
                {
                    listPhaseShotModules[child.myPhase][shotType].Remove(child);
                }

                if (listPhaseShots[child.myPhase].Contains(shotType) && listPhaseShotModules[child.myPhase][shotType].Count == 0)
                {
                    listPhaseShots[child.myPhase].Remove(shotType);
                    string animFireKey = "P" + child.myPhase + "_S" + shotType;
                    if (MGExtensionMethods.HasParameter(anim, animFireKey))
                    {
                        anim.SetBool(animFireKey, false);
                    }

                    if (child.autoDesAnim && currentShotTypeIndex == shotType
                        && clipName != (currentShotTypeName + "_Out"))
                    {
                        anim.Play(currentShotTypeName + "_Out");
                    }
                    InitPhaseShotRandom();
                }
            }
        }

        if (child.directAnim != null)
        {
            foreach (int shotType in child.disableAnimStateOnDes)
            {
                animEvent.ExcludeChildAnimState(child.directAnim, "P" + child.myPhase + "_S" + shotType);
                animEvent.ExcludeChildAnimState(child.directAnim, "P" + child.myPhase + "_S" + shotType + "_Fire");
            }
        }

        // The shot is re-enabled only if it is still in the temporarily disabled list, and only
        // after enableShotDelay.
        if (child.enableShotOnDes >= 0 && tmpDisabledShots[child.myPhase].array.Contains(child.enableShotOnDes))
        {
            StartCoroutine(DelayEnableShot(child.enableShotOnDes, child.myPhase));
        }

        if (!string.IsNullOrEmpty(child.playAnimOnDes))
        {
            // The death animation plays on the boss animator, skipped if that state is already
            // playing, unless the module asks for its own direct animator.
            if (!child.useDirectDesAnim || child.directAnim == null)
            {
                if (clipName != child.playAnimOnDes)
                {
                    anim.Play(child.playAnimOnDes);
                }
            }
            else
            {
                child.directAnim.Play(child.playAnimOnDes);
            }
        }

        // The last phase index follows phaseShots.Length. With the default of three entries,
        // clearing phase 2 destroys the boss and any earlier phase advances.
        if (isAllPhaseChildrenDead())
        {
            if (currentPhase + 1 > phaseShots.Length - 1)
            {
                BossDes();
            }
            else
            {
                ChangePhase(currentPhase + 1);
            }
        }

        foreach (string path in child.disablePathStateOnDes)
        {
            animEvent.OnDisableAnimator(path);
        }
    }

    /// <summary>
    /// A phase with no modules counts as all dead.
    /// </summary>
    public bool isAllPhaseChildrenDead()
    {
        bool result = true;

        foreach (MGBaseModule child in phaseObjects[currentPhase])
        {
            if (!child.isDead)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Runs once per enable; the flag blocks a second explosion. Errors are logged and shown in the
    /// debug overlay instead of propagating. The parent object then goes, after destroyDelay, or is
    /// only deactivated with disableOnly.
    /// </summary>
    protected void ObjBossDes(bool disableOnly = false, float destroyDelay = 0)
    {
        // A repeat call returns from inside the try, so it also skips the disable or destroy at
        // the end. An exception does not skip that step.
        try
        {
            if (isBossDestroyed)
            {
                return;
            }

            isBossDestroyed = true;
            ReleaseAllAnimOverrides();
            StopAllWeapons();
            StopAllMovements();
            foreach (Animator animator in anims)
            {
                if (animator != null)
                    animator.enabled = false;
            }

            // Each piece is re-parented under a new object placed at its centre. The array entry
            // becomes that wrapper, so the Rigidbody2D, the scale tween and CleanUpExplosion all
            // act on the wrapper.
            for (int i = 0; i < deadExpPieces.Length; i++)
            {
                GameObject wrapper = new GameObject();
                wrapper.name = "Fragment - " + deadExpPieces[i].name;
                wrapper.transform.position = MGUtils.GetCenterOfObject(deadExpPieces[i]);
                deadExpPieces[i].transform.SetParent(wrapper.transform);
                deadExpPieces[i] = wrapper;
            }

            foreach (var spriteRenderer in removeMaskOnDes)
            {
                spriteRenderer.maskInteraction = SpriteMaskInteraction.None;
            }

            foreach (var piece in deadExpPieces)
            {
                Rigidbody2D curBody = piece.GetOrAddComponent<Rigidbody2D>();
                curBody.gravityScale = expGrav;
                Vector3 dir = new Vector3(MGUtils.GetRandomPosOrNeg(), MGUtils.GetRandomPosOrNeg()) + deadExpDirOffset;
                dir.z += UnityEngine.Random.Range(-20, 20);
                curBody.AddForce(dir * expForce * UnityEngine.Random.Range(0.7f, 1f), ForceMode2D.Impulse);
                // The spin direction is picked at random, and its magnitude lies between the two
                // expTorque values.
                curBody.AddTorque(UnityEngine.Random.value > 0.5f ? UnityEngine.Random.Range(expTorque[0], expTorque[1]) : UnityEngine.Random.Range(-expTorque[0], -expTorque[1]), ForceMode2D.Impulse);
                // Over 4 seconds every axis shrinks to 0.1% of the current x scale, matching the
                // wait in CleanUpExplosion.
                DOTween.To(() => piece.transform.localScale, x => piece.transform.localScale = x, Vector3.one * piece.transform.localScale.x * 0.001f, 4).SetEase(Ease.InQuad);
            }

            if (effectDeadExplosion != null)
            {
                // Moved out of the boss so it plays on until CleanUpExplosion removes it.
                effectDeadExplosion.transform.SetParent(null);
                effectDeadExplosion.gameObject.SetActive(true);
            }

            // Started on GameManager, so the cleanup still runs after this boss's object is
            // destroyed.
            GameManager.Instance.StartCoroutine(CleanUpExplosion());
        }
        catch (Exception e)
        {
            Debug.LogError("EXCEPTION > ObjBossDes: " + name + " :: " + e);
            if (MGDebugHotkey.instance != null)
            {
                MGDebugHotkey.instance.txtError.text = "ERROR: ObjBossDes: " + name + " :: " + e.ToString();
            }
        }

        if (disableOnly)
        {
            transform.parent.gameObject.SetActive(false);
        }
        else
        {
            Destroy(transform.parent.gameObject, destroyDelay);
        }
    }

    /// <summary>
    /// Clearing the flag lets a re-enabled boss explode again.
    /// </summary>
    protected void OnEnable()
    {
        base.OnEnable();
        isBossDestroyed = false;
        StartCoroutine(DelayInit());
    }

    private IEnumerator DelayInit()
    {
        yield return 0;

        if (delayInited)
        {
            yield break;
        }

        delayInited = true;

    }

    private IEnumerator CleanUpExplosion()
    {
        yield return new WaitForSeconds(4);
        foreach (GameObject piece in deadExpPieces)
        {
            Destroy(piece);
        }
        if (effectDeadExplosion != null)
        {
            Destroy(effectDeadExplosion.gameObject);
        }
    }

    /// <summary>
    /// With ignoreInactiveKillPhase, modules that are inactive in the hierarchy are left alone.
    /// </summary>
    public void KillCurrentPhase(bool to1HP = false)
    {
        foreach (MGBaseModule module in phaseObjects[currentPhase])
        {
            if (!ignoreInactiveKillPhase || module.gameObject.activeInHierarchy)
            {
                module.Kill(to1HP);
            }
        }
    }

    /// <summary>
    /// Builds the PvP tables only the first time, or when forced. The index maps to a skin key: 0
    /// to 3, 1 to 5, and 2 or above to 7, so a fourth entry would make Add throw on the duplicate
    /// key 7. Empty entries are skipped, and each skin starts with a pool of its ships.
    /// </summary>
    public void InitPvpSkills(bool forced = false)
    {
        if (pvpSkills.Length != 0 && (_pvpSkills == null || forced))
        {
            pvpSkill_availShips = new Dictionary<int, List<int>>();
            pvpSkill_availSkins = new List<int>();
            pvpSkill_lastShip = new Dictionary<int, int>();
            _pvpSkills = new Dictionary<int, int[]>();
            for (int i = 0; i < pvpSkills.Length; i++)
            {
                if (pvpSkills[i] != null && pvpSkills[i].array.Length != 0)
                {
                    int key = i == 1 ? 5: (i == 0 ? 3: 7);
                    _pvpSkills.Add(key, pvpSkills[i].array);
                    pvpSkill_availShips[key] = new List<int>(pvpSkills[i].array);
                    pvpSkill_lastShip[key] = 0;
                }
            }
        }
    }

    /// <summary>
    /// With PvP skills configured, the countdown starts at 2: the first two calls play normal shots
    /// and the third uses a skill, then it resets. Skins are drawn at random without repeats until
    /// all have been used, and ships are drawn the same way within each skin. _pvpSkills must
    /// already be built by InitPvpSkills.
    /// </summary>
    public void SwitchShotType(int typeIndex = -1, string postFix = "")
    {
        if (!actionsEnabled) { return; }

        if (pvpSkills.Length != 0 && _pvpSkills.Count > 0 && pvpSkill_countdown <= 0)
        {
            pvpSkill_countdown = 2;
            if (pvpSkill_availSkins.Count == 0)
            {
                pvpSkill_availSkins = new List<int>(_pvpSkills.Keys);
            }
            queuedPvpSkill_skin = pvpSkill_availSkins.GetRandomElement();
            pvpSkill_availSkins.RemoveSafely(queuedPvpSkill_skin);

            if (pvpSkill_availShips[queuedPvpSkill_skin].Count == 0)
            {
                pvpSkill_availShips[queuedPvpSkill_skin] = new List<int>(_pvpSkills[queuedPvpSkill_skin]);
            }
            pvpSkill_lastShip[queuedPvpSkill_skin] = pvpSkill_availShips[queuedPvpSkill_skin].GetRandomElement();
            pvpSkill_availShips[queuedPvpSkill_skin].RemoveSafely(pvpSkill_lastShip[queuedPvpSkill_skin]);

            if (!string.IsNullOrEmpty(pvpSkillAnim))
            {
                anim.Play("P" + currentPhase + "_" + pvpSkillAnim, 0, 0);
            }
            else
            {
                UsePvpSkill();
            }
            return;
        }

        pvpSkill_countdown--;

        // A negative index asks GetNextShotIndex for the next shot. A result of -1 means no shot
        // is available and nothing plays.
        if (typeIndex < 0)
        {
            typeIndex = GetNextShotIndex();
        }

        if (typeIndex < 0)
        {
            return;
        }

        currentShotTypeIndex = typeIndex;
        // Plays the state P<phase>_S<type> plus the postfix from its start. For example, phase 1,
        // type 2 and "_Fire" give P1_S2_Fire.
        currentShotTypeName = "P" + currentPhase + "_S" + typeIndex + postFix;
        anim.Play(currentShotTypeName, 0, 0);
        if (typeIndex > 0 && asShotSwitch != null)
        {
            asShotSwitch.Play();
        }
    }

    /// <summary>
    /// A running shake is killed first, so the target snaps to from and then moves to `to` over dur
    /// without competing tweens.
    /// </summary>
    public void ShakeOnce(float from = 0.2f, float to = 0, float dur = 0.09f)
    {
        if (twnShakeOnce != null && twnShakeOnce.IsPlaying())
        {
            twnShakeOnce.Kill();
        }

        shakeOnceTarget.SetLocalPositionY(from);
        twnShakeOnce = shakeOnceTarget.DOLocalMoveY(to, dur);
    }

    /// <summary>
    /// Only fires when the current phase is flagged and objFlyAway is set. The new wrapper takes
    /// the animator parent's world pose and is then detached, so the animator keeps its pose while
    /// playing the fly-away outside the boss hierarchy. Enemy components are disabled and true is
    /// returned, so ChangePhase stops.
    /// </summary>
    public bool FlyAway()
    {
        if (flyAwayEnabled && objFlyAway != null && flyAwayPhases.Length > currentPhase && flyAwayPhases[currentPhase])
        {
            Enemy[] stars = GetComponentsInChildren<Enemy>(true);
            var wrapper = new GameObject();
            wrapper.transform.SetParent(anim.transform.parent);
            wrapper.transform.ZeroToParent();
            wrapper.transform.SetParent(null);
            anim.transform.SetParent(wrapper.transform);
            anim.Play("P" + currentPhase + "_FlyAway");

            if (objDialog != null)
            {
                objDialog.transform.SetParent(null);
                objDialog.SetActive(true);
            }

            foreach (var star in stars)
            {
                star.enabled = false;
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing when both values are 0 or less. A positive total is split among non-fixed
    /// children in proportion to their shares: shares of 0.5 and 0.3 with a total of 1000 give 625
    /// and 375. DebugSetHealthShare then resets the shares and the boss hp from all child hp, fixed
    /// children included.
    /// </summary>
    public void SetHP_BossWorld(float currentHP = -1, float totalHP = 0)
    {
        if (currentHP <= 0 && totalHP <= 0)
        {
            return;
        }

        Debug.Log("<color=red>SetHP_BossWorld " + currentHP + " " + totalHP + "</color>");

        if (totalHP > 0)
        {
            maxHp = totalHP;
            hp = totalHP;

            float parentHealthShareAdditive = 0;
            foreach (MGBaseModule child in childModules)
            {
                if (!child.isMaxHPFixed)
                {
                    parentHealthShareAdditive += child.parentHealthShare;
                }
            }

            foreach (MGBaseModule child in childModules)
            {
                if (!child.isMaxHPFixed)
                {
                    child.maxHp = totalHP * child.parentHealthShare / parentHealthShareAdditive;
                    child.hp = child.maxHp;
                }
            }

            DebugSetHealthShare();
        }

        // A current hp of 0 is applied, while the default -1 skips this block.
        if (currentHP > -1)
        {
            hp = currentHP;
            for (int i = 0; i < phaseAngry.Length; i++)
            {
                if (phaseObjects.Count > i && phaseAngry[i])
                {
                    // Raging phases get the same fraction of the boss's max hp with ±10% jitter,
                    // clamped to 0..1.
                    float hpPercent = currentHP / maxHp;
                    // At 40% of max hp, each child of a raging phase gets between 36% and 44% of
                    // its own maxHp.
                    foreach (MGBaseModule child in phaseObjects[i])
                    {
                        child.hp = child.maxHp * Mathf.Clamp(hpPercent * UnityEngine.Random.Range(0.9f, 1.1f), 0, 1);

                        Debug.Log(">> Set M hp " + child.name + " " + child.hp);
                    }
                }
            }
        }

        isMultiHpSet = true;
    }

    /// <summary>
    /// Each call reschedules RemoveStun for the full duration. The freezing is done only when no
    /// stun is active, since preStun_animSpeed is empty then. An overlapping stun therefore extends
    /// the time without saving the speed of 0 as the speed to restore.
    /// </summary>
    public void ApplyStun(float duration)
    {
        base.ApplyStun(duration);
        CancelInvoke("RemoveStun");
        Invoke("RemoveStun", duration);

        if (preStun_animSpeed.Count == 0)
        {
            foreach (ParticleSystem item in psStunned)
            {
                if (item != null)
                {
                    item.Play(true);
                }
            }

            foreach (Animator animator in anims)
            {
                if (animator == null)
                {
                    continue;
                }

                preStun_animSpeed.Add(animator, animator.speed);
                animator.speed = 0;
            }

            foreach (MGSpin spin in mGSpins)
            {
                if (spin == null)
                {
                    continue;
                }

                // Only spins that were running are remembered for RemoveStun. Both zero flags are
                // cleared before disabling.
                if (spin.enabled)
                {
                    preStun_mGSpins.Add(spin);
                }
                spin.zeroOnDisable = false;
                spin.zeroOnEnable = false;
                spin.enabled = false;
            }

            if (MGBossMove_OLD != null)
            {
                MGBossMove_OLD.StopMoving();
            }
            preStun_usingBeam = isUsingBeam;
            isUsingBeam = true;

            foreach (ParticleSystem ps in psLife)
            {
                if (ps != null && ps.isPlaying)
                {
                    preStun_psLifePlaying.Add(ps);
                    ps.Stop(true);
                }
            }
            foreach (GameObject obj in activateOnStunned)
            {
                obj.SetActive(true);
            }

            foreach (GameObject obj in deactivateOnStunned)
            {
                obj.SetActive(false);
            }

            if (asStunned != null)
            {
                // A fade-out left over from an earlier stun is killed, so its OnComplete cannot
                // stop the sound that is starting again.
                if (twnAsStunned != null && twnAsStunned.IsActive())
                {
                    twnAsStunned.Kill();
                }
                asStunned.volume = 0.5f;
                asStunned.Play();
            }
        }
    }

    /// <summary>
    /// Does nothing unless a stun is active. Animator speeds come from the saved table, which
    /// SetAnimSpeedMult updates during a stun, so speed changes made while stunned take effect
    /// here.
    /// </summary>
    public void RemoveStun()
    {
        if (preStun_animSpeed.Count > 0)
        {
            foreach (ParticleSystem item in psStunned)
            {
                if (item != null)
                {
                    item.Stop(true);
                }
            }

            foreach (Animator animator in anims)
            {
                if (animator == null)
                {
                    continue;
                }
                animator.speed = preStun_animSpeed[animator];
            }
            preStun_animSpeed.Clear();

            foreach (MGSpin item in preStun_mGSpins)
            {
                if (item != null)
                {
                    item.enabled = true;
                }
            }
            preStun_mGSpins.Clear();
            if (MGBossMove_OLD != null)
            {
                MGBossMove_OLD.OnCompleteMove();
            }

            isUsingBeam = preStun_usingBeam;

            // Only systems that are still listed in psLife are restarted.
            foreach (var ps in preStun_psLifePlaying)
            {
                if (ps != null && psLife.Contains(ps))
                {
                    ps.Play(true);
                }
            }
            preStun_psLifePlaying.Clear();


            foreach (GameObject obj in activateOnStunned)
            {
                obj.SetActive(false);
            }

            foreach (GameObject obj in deactivateOnStunned)
            {
                obj.SetActive(true);
            }

            if (asStunned != null)
            {
                // The sound fades over 0.3 seconds before it stops. The tween is kept so that a
                // new stun can cancel it.
                twnAsStunned = asStunned.DOFade(0, 0.3f).OnComplete(() => {
                        asStunned.Stop();
                    });
            }
        }
    }

    /// <summary>
    /// Plays Die from its start on every layer and halts the mini-move and the main move.
    /// </summary>
    public void PlayDieAnim()
    {
        isPlayingDieAnim = true;
        anim.Play("Die", -1, 0);
        isUsingBeam = true;
        if (MGBossMove_OLD != null)
        {
            MGBossMove_OLD.miniMove.enabled = false;
            MGBossMove_OLD.StopMoving(true);
            MGBossMove_OLD.enabled = false;
        }
    }

    /// <summary>
    /// With a die animation the first call only starts it, and the explosion and the end of the
    /// parent object follow once the animation has finished.
    /// </summary>
    protected void BossDes()
    {
        if (hasDieAnim && !isPlayingDieAnim)
        {
            PlayDieAnim();
            StartCoroutine(DelayObjBossDes());
        }
        else if (!isPlayingDieAnim)
        {
            base.BossDes();
            ObjBossDes();
        }

        // The sibling is told on every call while it is alive, including calls made while the die
        // animation is playing.
        if (sibling != null && !sibling.isDead)
        {
            sibling.OnSiblingDies(this);
        }
    }

    private IEnumerator DelayObjBossDes()
    {
        // The "Die" state starts playing on the next frame.
        yield return null;
        // Waits until layer 0 reaches the end of its state. A looping Die state passes 1 at the
        // end of its first loop.
        while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        ObjBossDes();
    }

    /// <summary>
    /// Created as an empty dictionary the first time it is read, and shared by every boss through
    /// static storage.
    /// </summary>
    static Dictionary<string, BossWinLoss> bossWinLoss
    {
        get
        {
            if (_bossWinLoss == null)
            {
                MGEncryptedData.GetString("BossWinLoss");
                _bossWinLoss = new Dictionary<string, BossWinLoss>();
            }
            return _bossWinLoss;
        }
        set
        {
            _bossWinLoss = value;
        }
    }

    /// <summary>
    /// Reading an unknown id adds an empty record for it, in both getters.
    /// </summary>
    public static int GetBossWins(string bossId)
    {
        if (!bossWinLoss.ContainsKey(bossId))
        {
            bossWinLoss[bossId] = new BossWinLoss();
        }
        return bossWinLoss[bossId].wins;
    }

    public static void AddBossWins(string bossId, int amount = 1)
    {
        if (!bossWinLoss.ContainsKey(bossId))
        {
            bossWinLoss[bossId] = new BossWinLoss();
        }
        bossWinLoss[bossId].wins += amount;
        bossWinLoss = _bossWinLoss;
    }

    public static int GetBossLosses(string bossId)
    {
        if (!bossWinLoss.ContainsKey(bossId))
        {
            bossWinLoss[bossId] = new BossWinLoss();
        }
        return bossWinLoss[bossId].losses;
    }

    public static void AddBossLosses(string bossId, int amount = 1)
    {
        if (!bossWinLoss.ContainsKey(bossId))
        {
            bossWinLoss[bossId] = new BossWinLoss();
        }
        bossWinLoss[bossId].losses += amount;
        bossWinLoss = _bossWinLoss;
    }

    /// <summary>
    /// Plays the current shot's _Out state only when the playing clip is a shot clip other than
    /// shot 0. It then ends any leap in progress.
    /// </summary>
    public void PlayShotOutAnim()
    {
        string clipName = currentClipName;
        if (!clipName.Contains("_S0") && clipName.Contains("_S") && !string.IsNullOrEmpty(currentShotTypeName))
        {
            anim.Play(currentShotTypeName + "_Out");
        }

        if (MGBossMove_OLD != null)
        {
            MGBossMove_OLD.EndLeap();
        }
    }

    public void StopAllShotCtrls()
    {
    }

    public void SetDmgTakenMult(float mult)
    {
        foreach (MGBaseModule child in childModules)
        {
            child.dmgRecvMult = mult;
        }
    }

    /// <summary>
    /// A larva takes larvaDmgTakenMult times the change. With the default of 10, a hit of -50
    /// becomes -500.
    /// </summary>
    public override void ChangeHpByChild(float delta)
    {
        if (isLarva)
        {
            delta *= larvaDmgTakenMult;
        }
        base.ChangeHpByChild(delta);
    }

    /// <summary>
    /// The boss stays a larva for larvaGrowTime seconds, then LarvaGrow calls SetAdult.
    /// </summary>
    public void SetLarva()
    {
        isLarva = true;
        anim.Play("LarvaIntro", -1, 0);
        StartCoroutine(LarvaGrow());
    }

    /// <summary>
    /// Refills hp to the maximum only if the boss is alive and damaged.
    /// </summary>
    public void SetAdult()
    {
        isLarva = false;
        if (hp > 0 && hp < maxHp)
        {
            hp = maxHp;
        }
        anim.Play("Intro", -1, 0);
    }

    IEnumerator LarvaGrow()
    {
        yield return new WaitForSeconds(larvaGrowTime);
        SetAdult();
    }

    /// <summary>
    /// Applied only to children that still have hp and are not dead.
    /// </summary>
    public void TakeDamageByBomb(float hpPercent)
    {
        foreach (MGBaseModule child in childModules)
        {
            if (child.hp > 0 && !child.isDead)
            {
                child.TakeDamageByLazer(1000, hpPercent);
            }
        }
    }

    /// <summary>
    /// Shares the current hp out to the modules and sets isMultiHpSet, so Start does not rescale
    /// it.
    /// </summary>
    public void SetHp(float val)
    {
        if (modulesCanDie)
        {
            val *= hpMult;
        }

        DistributeHealth();

        isMultiHpSet = true;
    }

    /// <summary>
    /// Each color changer gets the new tolerance and pushes it to its children.
    /// </summary>
    public void SetColorChangeAmount(float amount)
    {
        foreach (_2dxFX_ColorChange colorChanger in colorChange)
        {
            colorChanger._Tolerance = amount;
            colorChanger.UpdateChildren();
        }
    }

    /// <summary>
    /// With restoration and a clone, the clone takes over after a delay. Otherwise the boss grieves
    /// in place, and isGriefing adds the grief bonuses when both speed multipliers are reapplied.
    /// The scale multiplies on each call, so two calls at 1.1 give 1.21.
    /// </summary>
    public virtual void OnSiblingDies(MGBossController_OLD deadSibling)
    {
        if (grief_restoration && grief_clone != null)
        {
            StartCoroutine(DelayGrief(deadSibling));
        }
        else
        {
            isGriefing = true;
            if (!string.IsNullOrEmpty(grief_animId))
            {
                anim.Play(grief_animId, -1, 0);
            }
            if (grief_colorIndex > -1)
            {
                colorChangeGroup.ApplyPreset(grief_colorIndex);
            }
            if (grief_fxStart != null)
            {
                grief_fxStart.Play(true);
            }

            foreach (ParticleSystem trail in grief_fxTrails)
            {
                trail.SetStartColor(grief_fxTrailColor);
            }
            SetAnimSpeedMult();
            SetBulletSpeedMult();
            transform.localScale *= grief_scale;
        }
    }

    /// <summary>
    /// Children take half damage during the one-second wait. The clone is moved to the origin, then
    /// its controller takes this boss's position and rotation. It gets maxHp × grief_hpMult (1000 ×
    /// 2 = 2000), its modules can no longer die, and it starts grieving as it becomes active. This
    /// boss's parent is then deactivated.
    /// </summary>
    IEnumerator DelayGrief(MGBossController_OLD deadSibling)
    {
        if (!string.IsNullOrEmpty(animPreGriefId))
        {
            anim.Play(animPreGriefId, -1, 0);
        }
        animEvent.OnReturnToStart();
        foreach (MGBaseModule child in childModules)
        {
            child.dmgRecvMult = 0.5f;
        }

        yield return new WaitForSeconds(1);

        grief_clone.transform.position = Vector3.zero;
        MGBossController_OLD cloneController = grief_clone.GetComponentInChildren<MGBossController_OLD>(true);
        cloneController.modulesCanDie = false;
        foreach (MGBaseModule child in cloneController.childModules)
        {
        }
        cloneController.transform.position = transform.position;
        cloneController.transform.rotation = transform.rotation;
        cloneController.hp = maxHp * grief_hpMult;
        if (cloneController.isMultiHpSet)
        {
            cloneController.SetHp(cloneController.hp);
        }
        grief_clone.SetActive(true);
        cloneController.OnSiblingDies(deadSibling);
        transform.parent.gameObject.SetActive(false);
    }


    /// <summary>
    /// A skin of 0 means SwitchShotType has not queued a skill yet.
    /// </summary>
    public void UsePvpSkill()
    {
        if (queuedPvpSkill_skin == 0)
        {
            return;
        }

        Debug.LogError("BOSS USE PVP SKILL: ship " + pvpSkill_lastShip[queuedPvpSkill_skin] + " skin " + queuedPvpSkill_skin);
    }

    /// <summary>
    /// Visits every registered controller that still exists and is not dead.
    /// </summary>
    public static void OnPlayerChangeShip()
    {
        if (instances != null && instances.Count > 0)
        {
            foreach (MGBossController_OLD boss in instances)
            {
                if (boss != null && !boss.isDead)
                {
                    boss.CheckDropPowerShip10Skin5();
                }
            }
        }
    }

    public void CheckDropPowerShip10Skin5()
    {
    }

    IEnumerator DropPowerShip10Skin5()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.2f);
        for (int i = 0; i < UnityEngine.Random.Range(5, 9); i++)
        {
            yield return wfs;
            Vector2 pos = new Vector2(UnityEngine.Random.Range(-3f, 3f), UnityEngine.Random.Range(3.5f, 4.5f));
        }
    }

    [Header("[ BOSS CONTROLLER ]")]
    public int[] phaseShots = new int[] { 1, 1, 1 };
    [Tooltip("Leave empty to skip anim.")]
    public string pvpSkillAnim = "UsePvpSkill";
    public float larvaGrowTime = 5;
    public bool actionsEnabled = true;
    public string bossId;
    public int[] shipDropOnRematch;
    private bool droppedShipOnRematch = false;
    [Tooltip("Cancel all shots if a child module gets destroyed.")]
    public bool childDesCancelDynShots = true;
    public float pongScale = 0.5f;
    /// <summary>
    /// False makes GetNextShotIndex cycle through the pool in order instead of at random.
    /// </summary>
    public bool useRandomShot = true;
    /// <summary>
    /// False makes the boss die from its pooled hp in OnModuleGetHit and makes Start force hpMult
    /// to 1.
    /// </summary>
    public bool modulesCanDie = true;
    /// <summary>
    /// The field initializer reads the static value when the instance is created, so changing
    /// MGBOSS_HP_MULT later does not affect bosses that already exist.
    /// </summary>
    float hpMult = MGBOSS_HP_MULT;
    public static float MGBOSS_HP_MULT = 1.8f;
    /// <summary>
    /// The lower and upper magnitudes of the random spin given to each death fragment.
    /// </summary>
    public float[] expTorque = new float[] { 2f, 3f };
    public float expForce = 6f;
    public float expGrav = 1f;
    public Vector3 deadExpDirOffset = new Vector3(0, 2, 0);
    public float switchShotChance = 0.25f;
    public float angryIncrAnim = 0.01f;
    public float angryIncrBullet = 0.01f;
    /// <summary>
    /// For each phase, whether ChangePhase starts rage on entering it. SetHP_BossWorld also uses it
    /// to pick the phases whose modules get jittered hp.
    /// </summary>
    public bool[] phaseAngry = new bool[3];
    [Tooltip("Index 0: skin 3. Index 1: skin 5. Index 2: skin 7. \nExample: { { }, { 3, 9 } } -> Ship 3 skin 5 (Predator Hawk) and Ship 9 skin 5 (Predator Terminator)")]
    public MGArrayInt[] pvpSkills;

    private bool disablePrevPhasesFlashes = true;
    /// <summary>
    /// Seconds left in the phase timer. -1 means no timer is running.
    /// </summary>
    public float curPhaseDur = -1;
    public float[] jumpRate = new float[3];
    /// <summary>
    /// Phase length in seconds. A missing or non-positive entry gives the phase no timer.
    /// </summary>
    public float[] phaseDuration;
    public Dictionary<string, MGBaseModule> allModules = new Dictionary<string, MGBaseModule>();
    public List<MGBaseModule[]> phaseObjects = new List<MGBaseModule[]>();
    public List<GameObject[]> phaseOnlyObjects = new List<GameObject[]>();
    public List<PrefabPool> objsToPool = new List<PrefabPool>();
    public List<List<MGBaseModule>> phaseMainShots = new List<List<MGBaseModule>>();

    [Header("STAT MULT")]
    [Tooltip("Dynamic values that will modify maxHP, bullet speed, animation speed of each component")]
    public float healthMult = 1;
    public float bulletSpeedMult = 1;
    public float animSpeedMult = 1;
    Dictionary<UbhShotCtrl_OLD.ShotInfo, float> shotCtrlInfoAfterDelayOri = new Dictionary<UbhShotCtrl_OLD.ShotInfo, float>();
    /// <summary>
    /// -1 means the disc's base rotDuration has not been captured yet.
    /// </summary>
    float oriDiscRotDur = -1;

    [HideInInspector]
    public List<int> extFilteredPhaseShots = null;
    private List<int> expiredPhaseShots = new List<int>();
    /// <summary>
    /// True makes external filtering edit the shot pool itself rather than a copy.
    /// </summary>
    public bool permaFilterPhaseShots = true;
    public float enableShotDelay = 5;
    /// <summary>
    /// For each phase, shot types kept out of the pool until a module whose enableShotOnDes names
    /// them dies, plus enableShotDelay.
    /// </summary>
    public List<MGListInt> tmpDisabledShots = new List<MGListInt>();
    public bool ignoreInactiveKillPhase = true;
    /// <summary>
    /// Counts normal shot switches down to the next PvP skill. A skill resets it to 2.
    /// </summary>
    int pvpSkill_countdown = 2;
    bool tmpDisabledShotsInited = false;
    /// <summary>
    /// Reset to 0 on every phase change.
    /// </summary>
    public int mainShotCount = 0;

    private bool isBossDestroyed = false;
    private bool delayInited = false;

    string currentShotTypeName;
    /// <summary>
    /// The last shot type played. Sequential picking continues from it, and OnChildDie compares
    /// against it.
    /// </summary>
    int currentShotTypeIndex = 0;

    public bool flyAwayEnabled = true;

    Dictionary<int, int[]> _pvpSkills;
    Dictionary<int, int> pvpSkill_lastShip;
    List<int> pvpSkill_availSkins;
    Dictionary<int, List<int>> pvpSkill_availShips;
    public Transform shakeOnceTarget;
    Tween twnShakeOnce;
    public bool[] flyAwayPhases;
    public MGBossFlyAway objFlyAway;
    public GameObject objDialog;
    bool preStun_usingBeam = false;
    float preStun_miniMoveMult;
    /// <summary>
    /// Speeds saved when a stun starts. A non-empty table is what marks the boss as stunned.
    /// </summary>
    Dictionary<Animator, float> preStun_animSpeed = new Dictionary<Animator, float>();
    List<MGSpin> preStun_mGSpins = new List<MGSpin>();
    List<ParticleSystem> preStun_psLifePlaying = new List<ParticleSystem>();
    Tween twnAsStunned;
    public bool hasDieAnim = false;
    [HideInInspector]
    public bool isPlayingDieAnim = false;
    public float larvaDmgTakenMult = 10;

    static Dictionary<string, BossWinLoss> _bossWinLoss;

    public _2dxFX_ColorChange[] colorChange;
    public MGColorChangeGroup colorChangeGroup;
    public MGBossController_OLD sibling;

    public int grief_colorIndex = -1;
    
    /// <summary>
    /// Added to the animation multiplier while griefing; grief_bulletSpdIncr does the same for
    /// bullet speed.
    /// </summary>
    public float grief_animSpdIncr = 1;
    public float grief_bulletSpdIncr = 0.5f;

    public bool grief_restoration = true;
    public float grief_scale = 1.1f;
    /// <summary>
    /// The clone's hp is this multiple of the boss's maxHp.
    /// </summary>
    public float grief_hpMult = 2;
    public float grief_rotMult = 2;
    public float grief_moveMult = 1.5f;
    public bool isGriefing = false;
    public string grief_animId;
    public ParticleSystem grief_fxStart;
    public ParticleSystem[] grief_fxTrails;
    public Color grief_fxTrailColor;
    public GameObject grief_clone;
    public string animPreGriefId;
    public AudioClip grief_sound;

    int queuedPvpSkill_skin = 0;
    public bool droppedPowerShip10Skin5;

    /// <summary>
    /// Every live controller. Awake adds this instance and OnDestroy removes it.
    /// </summary>
    public static List<MGBossController_OLD> instances = new List<MGBossController_OLD>();
}
