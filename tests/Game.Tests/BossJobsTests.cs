using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BossJobsTests
{
    // What a scene file gives every serialized field the inspector left alone: empty arrays, lists and events, not null.
    internal static T Add<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        // The component is added first, then the loop climbs from T through its base classes and
        // stops at MonoBehaviour or at the end of the chain. DeclaredOnly together with NonPublic
        // is what reaches the private fields of base classes, which GetFields on T alone would not
        // return.
        for (Type t = typeof(T); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Two kinds of field are skipped: a non-public field without [SerializeField], and
                // any field that already holds a value, such as one set by an initializer. A
                // value-type field boxes to a non-null object, so it is never replaced.
                if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null)
                {
                    continue;
                }
                if (f.FieldType.IsArray)
                {
                    // An array becomes a zero-length array of its element type, e.g. an
                    // MGBaseModule[] field gets new MGBaseModule[0], so loops over it see no items
                    // instead of null.
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if ((f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) || typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                {
                    // List<T> fields and fields whose type derives from UnityEventBase get a new
                    // empty instance from the type's parameterless constructor; every other
                    // reference field stays null, like an unset object reference in a scene.
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }
        return c;
    }

    internal static GameObject Child(string name, Transform parent, bool active = true)
    {
        // The object is parented with worldPositionStays false, so it keeps its zero local
        // position and sits at the parent's origin. It is switched on or off only after parenting,
        // so active false leaves it inactive even under an active parent.
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    // The boss campaign scene's GameManager, without its level loading.
    internal static GameManager BossScene()
    {
        // The object is kept inactive, so the component's level loading does not run; Instance and
        // state are set by hand in its place.
        var gmObject = new GameObject("GameManager");
        gmObject.SetActive(false);
        GameManager gm = gmObject.AddComponent<GameManager>();
        gm.bossCampaign = true;
        GameManager.Instance = gm;
        // Playing is the starting point that the death tests measure against: a dead boss is
        // expected to move the state to WaitWin.
        GameManager.state = GameManager.State.Playing;
        return gm;
    }

    /// <summary>
    /// The handles a test keeps on what BuildBoss made: root for activating the boss and for death
    /// checks, and parts in phase order, phase 0's parts first.
    /// </summary>
    internal class Boss
    {
        public GameObject root;
        public MGBossController_OLD ctrl;
        public MGBaseModule[] parts;
        public Animator anim;
    }

    // The smallest boss prefab: root (BossCampain) > body (controller, animator, movement, mini move, hp bar) > parts; phases[i] lists the hp shares of phase i.
    static Boss BuildBoss(float hp, params float[][] phases)
    {
        // The root stays inactive, so nothing on the boss starts until the test has tuned the
        // controller and called root.SetActive(true).
        var root = new GameObject("LevelBoss1-1");
        root.SetActive(false);
        return BuildBoss(root, hp, phases);
    }

    /// <summary>
    /// The root comes from the caller, so a prefab from EngineHost.CreatePrefab can serve as the
    /// boss. hp is the raw value; the tests expect it scaled by 1.8 and split by share, e.g. 1000
    /// with shares { 0.25, 0.25 } and { 0.5 } gives max hp 1800 and parts of 450, 450 and 900.
    /// </summary>
    internal static Boss BuildBoss(GameObject root, float hp, params float[][] phases)
    {
        var boss = new Boss();
        boss.root = root;
        Add<BossCampain>(boss.root);
        GameObject body = Child("Boss", boss.root.transform);
        boss.anim = body.AddComponent<Animator>();
        boss.ctrl = Add<MGBossController_OLD>(body);
        boss.ctrl.anim = boss.anim;
        boss.ctrl.hp = hp;
        MGBossMove_OLD move = Add<MGBossMove_OLD>(body);
        move.startPoint = Child("StartPoint", boss.root.transform).transform;
        Child("MiniMove", body.transform).AddComponent<BossMinimove>();
        // The hp bar's Image sits three levels under the body: HpCanvas > HpBar > Fill.
        boss.ctrl.hpBoss = Add<Image>(Child("Fill", Child("HpBar", Child("HpCanvas", body.transform).transform).transform));
        var all = new List<MGBaseModule>();
        var byPhase = new MGBaseModule[3][];
        // Exactly three phase slots are filled: phases past the third are ignored, and a phase not
        // given gets an empty array.
        for (int p = 0; p < 3; p++)
        {
            var list = new List<MGBaseModule>();
            // For a phase not given, the p < phases.Length test ends the inner loop at once, so
            // phases[p] is never read out of range.
            for (int i = 0; p < phases.Length && i < phases[p].Length; i++)
            {
                // Only phase 0's parts start active; later parts are built inactive and named
                // P{phase}Part{index}, e.g. P1Part0.
                MGBaseModule part = Add<MGBaseModule>(Child("P" + p + "Part" + i, body.transform, p == 0));
                part.parentHealthShare = phases[p][i];
                list.Add(part);
            }
            byPhase[p] = list.ToArray();
            all.AddRange(list);
        }
        boss.ctrl.phase0Objs = byPhase[0];
        boss.ctrl.phase1Objs = byPhase[1];
        boss.ctrl.phase2Objs = byPhase[2];
        // childModules and the returned parts both list every part in phase order, so for ({ 0.25,
        // 0.25 }, { 0.5 }) parts[2] is the phase 1 part.
        boss.ctrl.childModules = all.ToArray();
        // One shot type per phase given, e.g. two phase arrays give { 1, 1 }; tests that need more
        // overwrite it.
        boss.ctrl.phaseShots = Enumerable.Repeat(1, phases.Length).ToArray();
        boss.parts = all.ToArray();
        return boss;
    }

    // The boss campaign scene (the Level scene with its GameManager in boss campaign mode) and the variant prefab
    // "DataBossCampaign/LevelBoss1-1" its GameManager.Start loads; the boss prefab's parts get hit boxes for the ship's bullets.
    static MGBossVariant BossCampaign(Boss prefab)
    {
        // The builder runs when the scene loads: it builds the Level scene, then switches the
        // GameManager found there from campaign mode to boss campaign mode.
        EngineHost.RegisterScene("BossCampaign", () =>
        {
            LevelScene.Build();
            GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
            gm.isCampaign = false;
            gm.bossCampaign = true;
        });
        // The triggers go onto the prefab's parts before the prefab is used, so every spawned copy
        // carries them.
        foreach (MGBaseModule part in prefab.parts)
        {
            part.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        }
        GameObject variantObject = EngineHost.CreatePrefab("LevelBoss1-1");
        // The variant is its own prefab that points at the boss root. It is returned so the test
        // can set maxHP, spawnCount and the like before LoadScene.
        MGBossVariant variant = Add<MGBossVariant>(variantObject);
        variant.prefab = prefab.root;
        EngineHost.RegisterResource("DataBossCampaign/LevelBoss1-1", variantObject);
        GameManager.levelScene = 1;
        GameManager.difficultLevelBoss = 1;
        return variant;
    }

    // Steps frames (the ship firing from below) until done holds; false after the given seconds.
    static bool PlayUntil(Func<bool> done, float seconds)
    {
        // The loop counts 60 frames a second, so 20 seconds allows up to 1200 steps. done is
        // checked only after each step, so at least one frame always runs, and the last frame
        // stepped is the one on which done first holds.
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            EngineHost.Step();
            if (done())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The controller is looked up on every call, because the scene spawns a copy and not
    /// prefab.ctrl. With twins on screen this gives only one of them, so the twin test uses
    /// FindObjectsOfType instead.
    /// </summary>
    static MGBossController_OLD Spawned()
    {
        return UnityEngine.Object.FindObjectOfType<MGBossController_OLD>();
    }

    // A boss prefab that flies in to (0, 3) and swings 1 either side; with the variant's 1000 x 1.8 hp it outlasts the
    // ship's fire in these tests.
    static Boss MovingBoss()
    {
        // The boss is built on a prefab root so that BossCampaign can register it; its single part
        // takes the whole hp.
        Boss prefab = BuildBoss(EngineHost.CreatePrefab("Boss"), 1000, new[] { 1f });
        MGBossMove_OLD move = prefab.ctrl.GetComponent<MGBossMove_OLD>();
        move.startPoint.localPosition = new Vector3(0, 3, 0);
        move.oriPoint = move.startPoint;
        move.speed = 0.5f;
        move.coutMove = 1f;
        // MGAnimEvent is added because the tests fire clip events by hand through
        // Spawned().animEvent.
        Add<MGAnimEvent>(prefab.ctrl.gameObject);
        return prefab;
    }

    [Fact]
    public void CriticalPartShotDownKillsTheRestOfItsPhase()
    {
        EngineHost.Reset();
        // hp 100 split 0.25 and 0.25 in phase 0 and 0.5 in phase 1; the variant's maxHP is set to
        // 100 below.
        Boss prefab = BuildBoss(EngineHost.CreatePrefab("Boss"), 100, new[] { 0.25f, 0.25f }, new[] { 0.5f });
        prefab.parts[0].isCritical = true;
        // parts[0] is the critical part. parts[1] sits 3 to the side, out of the ship's line of
        // fire, so it can only die along with its phase.
        prefab.parts[1].transform.localPosition = new Vector3(3, 0, 0);
        BossCampaign(prefab).maxHP = 100;
        SceneManager.LoadScene("BossCampaign");

        // the ship shoots down the critical part; the part out of its line of fire is killed with the phase
        Assert.True(PlayUntil(() => Spawned().currentPhase == 1, 20f));
        MGBossController_OLD boss = Spawned();
        Assert.True(boss.phase0Objs[1].isDead);
        // The side part was never hit, so hp 0 shows the phase change killed it.
        Assert.Equal(0f, boss.phase0Objs[1].hp);
        Assert.True(boss.phase1Objs[0].gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    // The ring that the clip's OnEnableObject("Ring") blows: it stuns the boss for 1 s.
    static void StunRing(Boss prefab)
    {
        // The ring is an inactive child of the body named Ring. With isBlownOnEnable set,
        // activating it through OnEnableObject("Ring") is what blows it.
        MGRingBlowPhysic ring = Add<MGRingBlowPhysic>(Child("Ring", prefab.ctrl.transform, false));
        ring.owner = prefab.ctrl;
        ring.stunDuration = 1f;
        ring.isBlownOnEnable = true;
    }

    [Fact]
    public void StunHoldsTheSwingingBossThenAJumpLandsAndComesBack()
    {
        EngineHost.Reset();
        Boss prefab = MovingBoss();
        StunRing(prefab);
        BossCampaign(prefab);
        SceneManager.LoadScene("BossCampaign");
        // After 1.5 s the boss is expected to have arrived and to be on the swing to the right,
        // with x between 0.2 and 1 of its ±1 swing.
        EngineHost.StepSeconds(1.5f);
        Transform body = Spawned().transform;
        Assert.InRange(body.position.x, 0.2f, 1f);

        // the clip's OnEnableObject("Ring") blows the ring: the body holds still for the stun, then swings on
        Spawned().animEvent.OnEnableObject("Ring");
        float x = body.position.x;
        EngineHost.StepSeconds(0.9f);
        // Without a precision argument the float comparison is exact: 0.9 s into the 1 s stun, x
        // must not have changed at all. By 1.4 s the stun has ended and the boss must have swung
        // past x by more than 0.05.
        Assert.Equal(x, body.position.x);
        EngineHost.StepSeconds(0.5f);
        Assert.True(body.position.x > x + 0.05f);

        // OnForceJump: straight down to safeJumpOffsetToEdge (2) below the middle, then back up
        Spawned().animEvent.OnForceJump();
        Vector3 from = body.position;
        EngineHost.StepSeconds(1f);
        Assert.Equal("P0_Jump", Spawned().currentClipName);
        // The precision argument rounds both values to one decimal, so y must be -2 within about
        // 0.05. x must match to three decimals, since the jump goes straight down.
        Assert.Equal(-2f, body.position.y, 1);
        Assert.Equal(from.x, body.position.x, 3);
        EngineHost.StepSeconds(1f);
        // One second later the boss is back within 0.01 of where the jump began.
        Assert.True(Vector3.Distance(from, body.position) < 0.01f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ChasingBossTurnsToTheShipClosesInAndLeaps()
    {
        EngineHost.Reset();
        BossCampaign(MovingBoss());
        SceneManager.LoadScene("BossCampaign");
        // 3.6 s lets the boss fly in before the chase starts; at that point its distance to the
        // ship is expected to be over 7.
        EngineHost.StepSeconds(3.6f);
        Transform body = Spawned().transform;
        Transform ship = PlayerController.Instance.transform;
        float distance = Vector3.Distance(body.position, ship.position);

        // the shot clip's events: leaps allowed, chase on
        Spawned().animEvent.OnSetLeap(1);
        Spawned().animEvent.OnChasePlayer(1);
        // The Leap clip is expected to start with the ship 4.9 to 5 away and the body facing it
        // within 1. A leap of 4 then leaves 5 - 4 = 1, which is checked as 0.9 to 1.1.
        Assert.True(PlayUntil(() => Spawned().currentClipName == "Leap", 5f));
        Assert.InRange(Vector3.Distance(body.position, ship.position), 4.9f, 5f);
        Assert.True(distance > 7f);
        Assert.True(MGUtils.GetFrontAngle2D(body, ship) < 1f);

        // the Leap clip's events: the leap covers leapDistance (4) toward the ship
        Vector3 from = body.position;
        // The leap runs from OnLeap until OnFinishLeap, 0.5 s later, and must cover exactly 4 to
        // two decimals.
        Spawned().animEvent.OnLeap();
        EngineHost.StepSeconds(0.5f);
        Spawned().animEvent.OnFinishLeap();
        Assert.Equal(4f, Vector3.Distance(from, body.position), 2);
        Assert.InRange(Vector3.Distance(body.position, ship.position), 0.9f, 1.1f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void StunHoldsTheChasingBossThenTheChaseGoesOn()
    {
        EngineHost.Reset();
        Boss prefab = MovingBoss();
        StunRing(prefab);
        BossCampaign(prefab);
        SceneManager.LoadScene("BossCampaign");
        EngineHost.StepSeconds(3.6f);
        Spawned().animEvent.OnChasePlayer(1);
        EngineHost.StepSeconds(1f);
        // The chase has run for 1 s, so the body is moving when the ring blows.
        Transform body = Spawned().transform, ship = PlayerController.Instance.transform;

        // the clip's OnEnableObject("Ring") during the chase: the body holds still for the stun, then closes in again
        Spawned().animEvent.OnEnableObject("Ring");
        Vector3 at = body.position;
        EngineHost.StepSeconds(0.9f);
        // Assert.Equal on Vector3 uses IEquatable<Vector3>.Equals, which compares components
        // exactly, unlike the tolerant ==, so the body must not move at all.
        Assert.Equal(at, body.position);
        float distance = Vector3.Distance(body.position, ship.position);
        EngineHost.StepSeconds(1f);
        // Distance is measured 0.9 s in. One second later, about 0.9 s after the stun ended, the
        // body must have closed in by more than 0.3.
        Assert.True(Vector3.Distance(body.position, ship.position) < distance - 0.3f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TwinFightGoesOnUntilTheGriefCloneOfTheSecondTwinDies()
    {
        EngineHost.Reset();
        Boss prefab = MovingBoss();
        // coutMove 0 gives the swing no width, so each twin stays on its own side of the middle.
        prefab.ctrl.GetComponent<MGBossMove_OLD>().coutMove = 0f;
        MGBossVariant variant = BossCampaign(prefab);
        // maxHP 20 makes the twins quick to shoot down; the offset's x of 2 puts them on either
        // side of the middle.
        variant.maxHP = 20;
        variant.spawnCount = 2;
        variant.duoBoss_posOffset = new Vector2(2, 0);
        SceneManager.LoadScene("BossCampaign");
        EngineHost.Step(2);
        MGBossController_OLD[] twins = UnityEngine.Object.FindObjectsOfType<MGBossController_OLD>();
        // The twins are told apart by the side of the middle they spawn on.
        MGBossController_OLD left = twins.First(b => b.transform.position.x < 0), right = twins.First(b => b.transform.position.x > 0);

        // the left twin shot down: the right one grieves and a stronger clone takes its place
        MinigameJobsTests.DragShip(-2f);
        // left == null relies on the engine's Object equality: a destroyed component compares
        // equal to null even though the reference is kept.
        Assert.True(PlayUntil(() => left == null, 20f));
        Assert.True(PlayUntil(() => right.grief_clone.activeSelf, 2f));
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        // While the grief clone fights, the surviving twin's holder object is hidden and the fight
        // stays in Playing.
        Assert.False(right.transform.parent.gameObject.activeSelf);

        // the clone flies in to the start point, in the middle
        MinigameJobsTests.DragShip(0f);
        // With the ship back under the middle, only the clone's death may end the fight, and it
        // must end in WaitWin within 30 s.
        Assert.True(PlayUntil(() => GameManager.state != GameManager.State.Playing, 30f));
        Assert.True(right.grief_clone == null);
        Assert.Equal(GameManager.State.WaitWin, GameManager.state);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ShotDownBossPlaysItsDieAnimExplodesAndScoresItsVictory()
    {
        EngineHost.Reset();
        Boss prefab = BuildBoss(EngineHost.CreatePrefab("Boss"), 10, new[] { 1f });
        // Shell is the one piece thrown off on death, and is found later renamed to Fragment -
        // Shell. The explosion prefab is kept inactive, with a ParticleSystem.
        prefab.ctrl.deadExpPieces = new[] { Child("Shell", prefab.ctrl.transform) };
        GameObject explosion = EngineHost.CreatePrefab("DeadExplosion");
        explosion.SetActive(false);
        explosion.AddComponent<ParticleSystem>();
        prefab.ctrl.prefabDeadExplosion = explosion;
        MGBossVariant variant = BossCampaign(prefab);
        variant.maxHP = 20;
        variant.hasDieAnim = 1;
        SceneManager.LoadScene("BossCampaign");
        EngineHost.Step();
        MGBossController_OLD boss = Spawned();
        // The explosion object is taken from the boss after one step, while the boss still exists,
        // so the test can check that it survives the boss.
        GameObject effect = boss.effectDeadExplosion.gameObject;
        // This is the score before the fight, the base the victory popup's figure is checked
        // against.
        int saved = GameManager.Instance.score;

        Assert.True(PlayUntil(() => boss.currentClipName == "Die", 20f));
        EngineHost.StepSeconds(0.9f);
        // 0.9 s into the Die clip the boss must still exist with its explosion hidden, and the
        // fight must still be Playing. The explosion then has 0.2 s, 12 frames, to show.
        Assert.True(boss != null && !effect.activeSelf);
        Assert.Equal(GameManager.State.Playing, GameManager.state);

        // the die animation over: the explosion shows, the shell flies off and the boss object goes; the explosion plays on
        Assert.True(PlayUntil(() => effect.activeSelf, 0.2f));
        EngineHost.Step();
        // One step after the explosion shows, the boss must be destroyed and the state must be
        // WaitWin.
        Assert.True(boss == null);
        Assert.Equal(GameManager.State.WaitWin, GameManager.state);
        Transform shell = GameObject.Find("Fragment - Shell").transform;
        Vector3 at = shell.position;
        EngineHost.StepSeconds(0.5f);
        Assert.True(Vector3.Distance(at, shell.position) > 1f);
        // The explosion outlives the boss object and stays active in the hierarchy.
        Assert.True(effect != null && effect.activeInHierarchy);

        // the victory popup adds what the parts were worth (their max hp) to the saved score
        Assert.True(PlayUntil(() => GameManager.Instance.VictoryPopup.activeSelf, 5f));
        EngineHost.Step();
        // The 36 is the single part's max hp: the variant's maxHP of 20 times 1.8.
        Assert.Equal((saved + 36).ToString(), GameManager.Instance.VictoryPopup.GetComponent<UIVictoryManager>().txtGold.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void VariantBulletSpeedMultSpeedsUpTheBossShots()
    {
        EngineHost.Reset();
        Boss prefab = MovingBoss();
        // One bullet at speed 2, on a child named Gun, so that OnFire("Gun") can find the shot
        // through baseShots.
        UbhCircleShot_OLD gun = Add<UbhCircleShot_OLD>(Child("Gun", prefab.ctrl.transform));
        gun._BulletPrefab = EngineHost.CreatePrefab("EBullet");
        gun._BulletNum = 1;
        gun._BulletSpeed = 2f;
        prefab.ctrl.GetComponent<MGAnimEvent>().baseShots = new UbhBaseShot_OLD[] { gun };
        BossCampaign(prefab).bulletSpeedMult = 1.5f;
        SceneManager.LoadScene("BossCampaign");
        EngineHost.StepSeconds(1f);

        // the shot clip's OnFire("Gun"): the bullet flies at 2 x 1.5 = 3 a second
        Spawned().animEvent.OnFire("Gun");
        // The bullet just fired is the only one under the pool object.
        Transform bullet = UbhObjectPool.Instance.GetComponentInChildren<UbhBullet>().transform;
        Vector3 from = bullet.position;
        EngineHost.StepSeconds(0.5f);
        // At 2 x 1.5 = 3 a second for 0.5 s, the bullet covers 1.5, checked to two decimals.
        Assert.Equal(1.5f, Vector3.Distance(from, bullet.position), 2);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BossSharesHealthLosesPartsChangesPhaseAndDiesIntoWaitWin()
    {
        EngineHost.Reset();
        BossScene();
        // hp 1000 with shares ({ 0.25, 0.25 }, { 0.5 }) gives max hp 1800 and parts of 450, 450
        // and 900.
        Boss boss = BuildBoss(1000, new[] { 0.25f, 0.25f }, new[] { 0.5f });
        boss.root.SetActive(true);
        EngineHost.Step();

        // hp x 1.8, split by share
        Assert.Equal(1800f, boss.ctrl.maxHp);
        Assert.Equal(new[] { 450f, 450f, 900f }, boss.parts.Select(p => p.maxHp).ToArray());

        // Killing part 0 with its full 450 leaves the controller 1800 - 450 = 1350. Part 1 still
        // lives, so the boss stays in phase 0 and the phase 1 part stays hidden.
        boss.parts[0].TakeDame(450);
        EngineHost.Step();
        Assert.True(boss.parts[0].isDead);
        Assert.Equal(1350f, boss.ctrl.hp);
        Assert.Equal(0, boss.ctrl.currentPhase);
        Assert.False(boss.parts[2].gameObject.activeSelf);

        // 1000 is more than part 1's 450. With both phase 0 parts dead, phase 1 begins: the
        // animator's phase int follows, the phase 1 part shows, and any hit box on the dead part
        // is off.
        boss.parts[1].TakeDame(1000);
        EngineHost.Step();
        Assert.Equal(1, boss.ctrl.currentPhase);
        Assert.Equal(1, boss.anim.GetInteger("phase"));
        Assert.True(boss.parts[2].gameObject.activeSelf);
        Assert.False(boss.parts[0].hitBox != null && boss.parts[0].hitBox.enabled);

        // The last part's 900 kills the boss: within two steps its root must be destroyed and the
        // state must be WaitWin.
        boss.parts[2].TakeDame(900);
        EngineHost.Step(2);
        Assert.True(boss.root == null);
        Assert.Equal(GameManager.State.WaitWin, GameManager.state);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BossWithoutMovementStartsAndDiesIntoWaitWin()
    {
        EngineHost.Reset();
        BossScene();
        Boss boss = BuildBoss(1000, new[] { 1f });
        // The movement component is removed before the root is activated, so the controller starts
        // without one.
        UnityEngine.Object.DestroyImmediate(boss.ctrl.GetComponent<MGBossMove_OLD>());
        boss.ctrl.hasDieAnim = true;
        MGRingBlowPhysic ring = Add<MGRingBlowPhysic>(Child("Ring", boss.root.transform));
        ring.owner = boss.ctrl;
        ring.stunDuration = 1f;
        boss.root.SetActive(true);
        EngineHost.Step();

        // a stun holds it and wears off; shot down, it plays its die animation and goes
        ring.Blow();
        // 1.2 s covers the 1 s stun, after which the animator speed must be back at 1.
        EngineHost.StepSeconds(1.2f);
        Assert.Equal(1f, boss.anim.speed);
        // 1800 is the whole hp, 1000 x 1.8, all on the single part; with hasDieAnim set, the boss
        // must be gone within 2 s.
        boss.parts[0].TakeDame(1800);
        EngineHost.StepSeconds(2f);
        Assert.True(boss.root == null);
        Assert.Equal(GameManager.State.WaitWin, GameManager.state);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SyncedPartHpIsWhatEachPartGets()
    {
        EngineHost.Reset();
        BossScene();
        Boss boss = BuildBoss(1000, new[] { 0.5f, 0.5f });
        boss.root.SetActive(true);
        EngineHost.Step();

        // The part hp is set directly, with no step in between. The controller's hp becomes the
        // sum, 300 + 100 = 400, and Multi_GetBossHP reads the same values back in part order.
        boss.ctrl.Multi_SetBossHP(0, new long[] { 300, 100 });
        Assert.Equal(400f, boss.ctrl.hp);
        Assert.Equal(new long[] { 300, 100 }, boss.ctrl.Multi_GetBossHP());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WorldBossHpGivesRagingPartsTheSameFraction()
    {
        EngineHost.Reset();
        BossScene();
        Boss boss = BuildBoss(1000, new[] { 0.5f }, new[] { 0.5f });
        // Phase 1 rages; its part, parts[1], holds 900 of the 1800 max hp.
        boss.ctrl.phaseAngry = new[] { false, true };
        boss.root.SetActive(true);
        EngineHost.Step();

        // half of the 1800 max hp left: the raging part keeps about half of its 900
        boss.ctrl.SetHP_BossWorld(900);
        // 900 of 1800 is half, so the part should keep 450 of its 900; the range 405 to 495 allows
        // 10% either way.
        Assert.InRange(boss.parts[1].hp, 405f, 495f);
        Assert.Empty(EngineHost.Exceptions);
    }

    internal static int LiveBullets()
    {
        // Counts only active bullets, since GetComponentsInChildren without includeInactive skips
        // inactive objects.
        return UbhObjectPool.Instance.GetComponentsInChildren<UbhBullet>().Length;
    }

    static string Clip(Animator anim)
    {
        // Gives the name of the first clip playing on layer 0; the [0] index throws if no clip is
        // playing.
        return anim.GetCurrentAnimatorClipInfo(0)[0].clip.name;
    }

    [Fact]
    public void AnimEventsPlayEachPhaseShotOnceFireItAndDropShotsOfDeadParts()
    {
        EngineHost.Reset();
        BossScene();
        // Shares 0.3, 0.3 and 0.4 of 1800 give parts of 540, 540 and 720. Phase 0 has three shot
        // types, 0 being the main one, and phase 1 has one; part 0's death drops shot 2.
        Boss boss = BuildBoss(1000, new[] { 0.3f, 0.3f }, new[] { 0.4f });
        boss.ctrl.phaseShots = new[] { 3, 1 };
        boss.parts[0].disableShotsOnDes = new[] { 2 };
        var bullet = EngineHost.CreatePrefab("EBullet");
        UbhCircleShot_OLD spread = Add<UbhCircleShot_OLD>(Child("Spread", boss.ctrl.transform));
        spread._BulletPrefab = bullet;
        spread._BulletNum = 4;
        MGAnimEvent animEvent = Add<MGAnimEvent>(boss.ctrl.gameObject);
        animEvent.baseShots = new UbhBaseShot_OLD[] { spread };
        GameObject guns = Child("Guns", boss.ctrl.transform);
        // Guns holds one MGAnimFire child that fires the same spread; the group plays it with an
        // afterDelay of 0.5 s.
        MGAnimFire fire = Add<MGAnimFire>(Child("Gun", guns.transform));
        fire.shot = spread;
        MGAnimGroup group = Add<MGAnimGroup>(guns);
        group.anims.Add(new MGAnimInfo { anim = fire, afterDelay = 0.5f });
        boss.root.SetActive(true);
        EngineHost.Step();

        // every shot of the phase but the main one (0) is used once before any repeats
        boss.ctrl.SwitchShotType();
        string first = Clip(boss.anim);
        animEvent.OnShotTypeEnd("");
        Assert.Equal(new[] { "P0_S1", "P0_S2" }, new[] { first, Clip(boss.anim) }.OrderBy(x => x).ToArray());

        // OnFire adds the spread's 4 bullets at once. After one step, the group fires the same
        // spread again, for 8 in all.
        animEvent.OnFire("Spread");
        Assert.Equal(4, LiveBullets());
        animEvent.OnAnimGroupPlay("Guns");
        EngineHost.Step();
        Assert.Equal(8, LiveBullets());

        // the part that carries shot 2 dies: only shot 1 is left in phase 0
        boss.parts[0].TakeDame(540);
        for (int i = 0; i < 3; i++)
        {
            animEvent.OnShotTypeEnd("");
            Assert.Equal("P0_S1", Clip(boss.anim));
        }

        // With the state at GameOver, OnFire adds no bullets, so the count stays 8. Playing is
        // restored before the last check.
        GameManager.state = GameManager.State.GameOver;
        animEvent.OnFire("Spread");
        Assert.Equal(8, LiveBullets());
        GameManager.state = GameManager.State.Playing;
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RandomChildPlayGoesToAnActiveChildThatTakesTheState()
    {
        EngineHost.Reset();
        BossScene();
        Boss boss = BuildBoss(1000, new[] { 1f });
        MGAnimEvent animEvent = Add<MGAnimEvent>(boss.ctrl.gameObject);
        Animator left = Child("Left", boss.ctrl.transform).AddComponent<Animator>();
        Animator right = Child("Right", boss.ctrl.transform, false).AddComponent<Animator>();
        animEvent.childAnims = new[] { left, right };
        // The left child may not play Open; the right child starts inactive.
        animEvent.childAnimDisabledStates[left] = new List<string> { "Open" };
        boss.root.SetActive(true);
        EngineHost.Step();

        // the clip's OnPlayChildrenAnim("Open|rnd") while the only shown child leaves "Open" out: no child opens
        animEvent.OnPlayChildrenAnim("Open|rnd");
        // Left is the only active child and Open is barred for it, so no child may open. Once
        // right is active it is the only choice, so the random pick cannot miss.
        Assert.False(left.GetCurrentAnimatorStateInfo(0).IsName("Open"));
        right.gameObject.SetActive(true);
        animEvent.OnPlayChildrenAnim("Open|rnd");
        Assert.True(right.GetCurrentAnimatorStateInfo(0).IsName("Open"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PhaseTimerRunsOutIntoARagingPhase()
    {
        EngineHost.Reset();
        BossScene();
        Boss boss = BuildBoss(1000, new[] { 0.5f }, new[] { 0.5f });
        // phaseDuration gives phase 0 a 2 s limit, and phase 1 is the raging one.
        boss.ctrl.phaseDuration = new[] { 2f, 0f };
        boss.ctrl.phaseAngry = new[] { false, true };
        boss.ctrl.angryIncrAnim = 0.1f;
        boss.ctrl.txtPhaseTimer = Add<Text>(Child("Timer", boss.root.transform));
        MGRingBlowPhysic ring = Add<MGRingBlowPhysic>(Child("Ring", boss.root.transform));
        ring.owner = boss.ctrl;
        ring.stunDuration = 2f;
        boss.root.SetActive(true);
        EngineHost.StepSeconds(0.5f);

        // After 0.5 s, 1.5 s are left and the text reads 00:01, so fractions of a second are
        // dropped, not rounded up.
        Assert.Equal("00:01", boss.ctrl.txtPhaseTimer.text);
        Assert.Equal(0, boss.ctrl.currentPhase);
        Assert.Equal(1f, boss.anim.speed);

        EngineHost.StepSeconds(1.7f);
        // At 2.2 s the timer has run out and phase 1 has begun, though no part was hit.
        Assert.Equal(1, boss.ctrl.currentPhase);
        Assert.True(boss.parts[1].gameObject.activeSelf);
        EngineHost.StepSeconds(1.1f);
        float speed = boss.anim.speed;
        EngineHost.StepSeconds(2f);
        // A while into the raging phase, the speed is above 1.05 and still climbing, by more than
        // 0.15 over 2 s.
        Assert.True(speed > 1.05f);
        Assert.True(boss.anim.speed > speed + 0.15f);

        // a ring blow stuns the raging boss: it holds still for the whole stun, then goes on faster still
        speed = boss.anim.speed;
        ring.Blow();
        EngineHost.StepSeconds(1.9f);
        // The speed is 0 for the whole 2 s stun. 0.1 s after the stun ends, it must beat the value
        // before the stun by more than 0.15.
        Assert.Equal(0f, boss.anim.speed);
        EngineHost.StepSeconds(0.2f);
        Assert.True(boss.anim.speed > speed + 0.15f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void RingBlowStunsTheBossForItsDuration()
    {
        EngineHost.Reset();
        BossScene();
        Boss boss = BuildBoss(1000, new[] { 1f });
        // psStunned gets one particle system on the body, and activateOnStunned gets one hidden
        // child, Stars.
        var sparks = boss.ctrl.gameObject.AddComponent<ParticleSystem>();
        boss.ctrl.psStunned = new[] { sparks };
        GameObject stars = Child("Stars", boss.ctrl.transform, false);
        boss.ctrl.activateOnStunned = new[] { stars };
        MGRingBlowPhysic ring = Add<MGRingBlowPhysic>(Child("Ring", boss.root.transform));
        ring.owner = boss.ctrl;
        ring.stunDuration = 2f;
        boss.root.SetActive(true);
        EngineHost.Step();

        ring.Blow();
        // At 1 s into the 2 s stun, the animation is stopped, the sparks play and Stars shows; at
        // 2.2 s all three are back to normal.
        EngineHost.StepSeconds(1f);
        Assert.Equal(0f, boss.anim.speed);
        Assert.True(sparks.isPlaying);
        Assert.True(stars.activeSelf);

        EngineHost.StepSeconds(1.2f);
        Assert.Equal(1f, boss.anim.speed);
        Assert.False(sparks.isPlaying);
        Assert.False(stars.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BossMoveFliesToItsStartPointThenSwingsEitherSide()
    {
        EngineHost.Reset();
        // BossMove_OLD runs on a bare object, with no GameManager and no scene. It starts at (0,
        // 6), and its start point is at (0.5, 2).
        var boss = new GameObject("Boss");
        boss.transform.position = new Vector3(0, 6, 0);
        var start = new GameObject("StartPoint");
        start.transform.position = new Vector3(0.5f, 2, 0);
        BossMove_OLD move = boss.AddComponent<BossMove_OLD>();
        move.startPoint = start.transform;
        move.speed = 1f;
        move.coutMove = 1.5f;

        // Within 1.05 s the boss must reach the start point, to within 0.05.
        EngineHost.StepSeconds(1.05f);
        Assert.True(Vector3.Distance(new Vector3(0.5f, 2, 0), boss.transform.position) < 0.05f);
        // The swing reaches coutMove on either side of the start point's x: 0.5 + 1.5 = 2 after 3
        // more seconds, then 0.5 - 1.5 = -1 after 6 more, both to one decimal. y stays at 2.
        EngineHost.StepSeconds(3f);
        Assert.Equal(2f, boss.transform.position.x, 1);
        EngineHost.StepSeconds(6f);
        Assert.Equal(-1f, boss.transform.position.x, 1);
        Assert.Equal(2f, boss.transform.position.y, 3);
    }

    [Fact]
    public void DuoVariantSpawnsTwoTunedSiblingBossesSideBySide()
    {
        EngineHost.Reset();
        BossScene();
        // This prefab is never registered. The variant spawns straight from its prefab field when
        // its object is switched on after setup.
        Boss prefab = BuildBoss(EngineHost.CreatePrefab("LevelBoss8-2"), 1000, new[] { 1f });
        var variantObject = new GameObject("Variant");
        variantObject.SetActive(false);
        MGBossVariant variant = Add<MGBossVariant>(variantObject);
        variant.prefab = prefab.root;
        variant.spawnCount = 2;
        variant.maxHP = 500;
        variant.animSpeedMult = 2;
        variant.duoBoss_posOffset = new Vector2(2, 1);
        variantObject.SetActive(true);
        EngineHost.Step(2);

        MGBossController_OLD[] bosses = variantObject.GetComponentsInChildren<MGBossController_OLD>();
        Assert.Equal(2, bosses.Length);
        Assert.Same(bosses[1], bosses[0].sibling);
        Assert.Same(bosses[0], bosses[1].sibling);
        // Each twin's parent sits 2 either side of the middle, the x of duoBoss_posOffset; y is
        // not checked.
        Assert.Equal(new[] { -2f, 2f }, bosses.Select(b => b.transform.parent.position.x).OrderBy(x => x).ToArray());
        foreach (MGBossController_OLD b in bosses)
        {
            // Each twin gets the variant's whole maxHP, not half of it: 500 x 1.8 = 900.
            // animSpeedMult 2 sets each animator's speed to 2.
            Assert.Equal(900f, b.maxHp);
            Assert.Equal(2f, b.anim.speed);
        }
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void VariantOfEnemiesWithoutBossRunsEachInvokeOnce()
    {
        EngineHost.Reset();
        BossScene();
        GameObject prefab = EngineHost.CreatePrefab("LevelBoss9-1");
        for (int i = 0; i < 2; i++)
        {
            // Two enemies with hp 50 each and a one-bullet gun sit under the prefab, with no boss
            // controller.
            Add<Enemy>(Child("Enemy" + i, prefab.transform)).hp = 50;
        }
        UbhCircleShot_OLD gun = Add<UbhCircleShot_OLD>(Child("Gun", prefab.transform));
        gun._BulletPrefab = EngineHost.CreatePrefab("EBullet");
        gun._BulletNum = 1;
        var variantObject = new GameObject("Variant");
        variantObject.SetActive(false);
        MGBossVariant variant = Add<MGBossVariant>(variantObject);
        variant.prefab = prefab;
        variant.maxHP = 300;
        variant.invokes = new[] { "Gun|Shot" };
        variantObject.SetActive(true);
        EngineHost.Step(2);

        // the two enemies share the variant's hp, and the gun fires once
        Assert.Equal(new[] { 150f, 150f }, variantObject.GetComponentsInChildren<Enemy>().Select(e => e.hp).ToArray());
        Assert.Equal(1, LiveBullets());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ShieldHoldsUntilItsLastGeneratorPartDies()
    {
        EngineHost.Reset();
        BossScene();
        Boss boss = BuildBoss(1000, new[] { 0.5f, 0.5f });
        // Part 0 alone powers the shield; each part holds 900 of the 1800.
        boss.parts[0].isShieldGen = true;
        GameObject shieldObject = Child("Shield", boss.ctrl.transform);
        MGShield shield = Add<MGShield>(shieldObject);
        shield.psShield = shieldObject.AddComponent<ParticleSystem>();
        shield.col = shieldObject.AddComponent<CircleCollider2D>();
        boss.ctrl.shield = shield;
        int downs = 0;
        // Add created the onShieldDown event if the field was null, so the listener has an event
        // to hook into; downs counts how often it fires.
        boss.ctrl.onShieldDown.AddListener(() => downs++);
        MGAnimEvent animEvent = Add<MGAnimEvent>(boss.ctrl.gameObject);
        boss.root.SetActive(true);
        EngineHost.Step();

        animEvent.OnEngageShield(1);
        Assert.True(shield.isEngaged && shield.col.enabled && shield.psShield.isPlaying);
        Assert.True(boss.anim.GetBool("isShielded"));

        // Killing the part that is not a generator leaves the shield up. Once part 0, the last
        // generator, dies, the shield, its collider, its particles and the animator's isShielded
        // all go off at once, with no step, and onShieldDown fires exactly once.
        boss.parts[1].TakeDame(900);
        Assert.True(shield.isEngaged);
        boss.parts[0].TakeDame(900);
        Assert.False(shield.isEngaged || shield.col.enabled || shield.psShield.isPlaying);
        Assert.False(boss.anim.GetBool("isShielded"));
        Assert.Equal(1, downs);
    }
}
