/*
 * Builds each scenario's objects by hand, steps time through EngineHost and checks the game
 * components' public state. Child makes parented objects. Pool and RegisterPopUp put prefabs into
 * a SpawnPool, and Spawned reads back which pooled clones are live. The expert-item scenario
 * registers the manager resource before loading the level, then builds the debug panel and pop-up
 * pool before its first Step, because the HUD, selectors and laser are checked right after that
 * Step. Every scenario starts from EngineHost.Reset and ends by asserting that no exceptions were
 * logged.
 */
using System.Collections.Generic;
using System.Globalization;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 32 (expert items) and job 25 (boss skills that drive on their own: bombs and detonator, lightning strike, spawner and healer).
public class ExpertItemSkillJobsTests
{
    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's local transform as created, so it sits at its
        // parent's origin instead of keeping a world position.
        go.transform.SetParent(parent, false);
        return go;
    }

    static SpawnPool Pool(params GameObject[] prefabs)
    {
        SpawnPool pool = new GameObject("Pool").AddComponent<SpawnPool>();
        foreach (GameObject prefab in prefabs)
        {
            // Each prefab gets its own PrefabPool, so clones of different prefabs are pooled
            // apart.
            pool.CreatePrefabPool(new PrefabPool(prefab.transform));
        }
        return pool;
    }

    internal static List<Transform> Spawned(string name)
    {
        List<Transform> list = new List<Transform>();
        // Only the pool's direct children are walked, and a prefix match is used because clones
        // carry a suffix after the prefab name.
        foreach (Transform t in PoolUtils.Pool.transform)
        {
            // IsSpawned drops clones that were despawned but stay parented to the pool, so the
            // count is of live objects only.
            if (t.name.StartsWith(name) && PoolUtils.Pool.IsSpawned(t))
            {
                list.Add(t);
            }
        }
        return list;
    }

    // An item of the database with one effect, its values by rarity, and a check every half second.
    static ExpertItemInfo Info(ExpertItemId id, string name, ExpertItem_EffectId effect, params string[] values)
    {
        ExpertItemInfo info = new ExpertItemInfo();
        info.itemId = id;
        info._itemName = name;
        info.icon = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        info.conditions = new ExpertItem_ConditionInfo[0];
        // Values are strings in rarity order; with the rarity dropdown at index 1 (Rare), the
        // scenario below reads the second one, e.g. "0.3" for Death Ray.
        info.effects = new[] { new ExpertItem_EffectInfo { id = effect, values = new ExpertItem_ValueArray { array = values } } };
        info.checkInterval = new ExpertItem_FloatValues(0.5f);
        // Timing fields the item does not use still get default-constructed values rather than
        // null.
        info.cooldown = new ExpertItem_FloatValues();
        info.cooldownMax = new ExpertItem_FloatValues();
        info.duration = new ExpertItem_FloatValues();
        info.loops = new ExpertItem_IntValues();
        return info;
    }

    // The "ExtraObjects/ExpertItemManager" resource: its database, a rare Death Ray equipped in slot 0, the laser and orbital-shield prefabs.
    static void RegisterManager()
    {
        GameObject prefab = EngineHost.CreatePrefab("ExpertItemManager");
        MGExpertItemManager manager = prefab.AddComponent<MGExpertItemManager>();
        ExpertItemInfo ray = Info(ExpertItemId.DeathRay, "Death Ray", ExpertItem_EffectId.FireLaserDPS, "0.2", "0.3", "0.4", "0.5");
        ray.duration = new ExpertItem_FloatValues(2f);
        // The cooldown shortens with rarity: 10, 8, 6 and 4 seconds, so the Rare Death Ray waits 8
        // s.
        ray.cooldown = new ExpertItem_FloatValues(10f, 8f, 6f, 4f);
        ExpertItemInfo rapid = Info(ExpertItemId.SupremeRapidE, "Supreme Rapid-E", ExpertItem_EffectId.AddShieldBreakChance, "0.1", "0.2", "0.3", "0.4");
        rapid.triggerOnce = true;
        manager.expertItemInfos = new[] { ray, Info(ExpertItemId.OrbitalShield, "Orbital Shield", ExpertItem_EffectId.SpinShield, "1", "2", "3", "3"), rapid };
        // The second slot is a default ExpertItem, which the HUD shows as a hidden slot.
        manager.equippedExpertItems = new[] { new ExpertItem { itemId = ExpertItemId.DeathRay, rarity = ExpertItemRarity.Rare }, new ExpertItem() };

        GameObject laser = EngineHost.CreatePrefab("PiercingLaser");
        MGLaser beam = laser.AddComponent<MGLaser>();
        beam.line = laser.AddComponent<LineRenderer>();
        beam.anim = laser.AddComponent<Animator>();
        beam.psMuzzle = Child("Muzzle", laser.transform).AddComponent<ParticleSystem>();
        beam.enemyLayer = LayerMask.GetMask("Enemy");
        manager.prefabPiercingLaser = laser.transform;
        GameObject shield = EngineHost.CreatePrefab("SpinShield");
        // Three orbs, matching the largest Orbital Shield value "3".
        GameObject[] orbs = { Child("Orb0", shield.transform), Child("Orb1", shield.transform), Child("Orb2", shield.transform) };
        shield.AddComponent<MGSpinShield>().shields = orbs;
        manager.prefabSpinShield = shield.transform;
        EngineHost.RegisterResource("ExtraObjects/ExpertItemManager", prefab);
    }

    // The debug panel with its two item selectors, each dropdown wired to its change handler.
    static MGExpertItem_UI_Selector[] DebugPanel()
    {
        MGDebugHotkey debug = new GameObject("DebugPanel").AddComponent<MGDebugHotkey>();
        debug.expertItemSelectors = new MGExpertItem_UI_Selector[2];
        for (int i = 0; i < 2; i++)
        {
            MGExpertItem_UI_Selector selector = Child("Selector" + i, debug.transform).AddComponent<MGExpertItem_UI_Selector>();
            selector.ddName = Child("Name", selector.transform).AddComponent<Dropdown>();
            // A Dropdown made in code has no listeners, so each handler is wired here; assigning
            // .value later fires onValueChanged, which is how the scenario equips and removes
            // items.
            selector.ddName.onValueChanged.AddListener(selector.OnChange_ddName);
            selector.ddRarity = Child("Rarity", selector.transform).AddComponent<Dropdown>();
            selector.ddRarity.onValueChanged.AddListener(selector.OnChange_ddRarity);
            debug.expertItemSelectors[i] = selector;
        }
        return debug.expertItemSelectors;
    }

    // The pooled pop-up that shows an item's icon, with one texture per item.
    static Dictionary<ExpertItemId, Texture2D> RegisterPopUp()
    {
        GameObject popUp = EngineHost.CreatePrefab("EIPopUpFx");
        MGEIPopUpFx fx = popUp.AddComponent<MGEIPopUpFx>();
        fx.psIcon = Child("Icon", popUp.transform).AddComponent<ParticleSystem>();
        // The renderer needs a material so PopUpIcon has a texture slot to read back.
        fx.psIcon.gameObject.AddComponent<ParticleSystemRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        Dictionary<ExpertItemId, Texture2D> icons = new Dictionary<ExpertItemId, Texture2D>();
        List<MGEIPopUpFx.EI_ID_Texture> list = new List<MGEIPopUpFx.EI_ID_Texture>();
        foreach (ExpertItemId id in new[] { ExpertItemId.DeathRay, ExpertItemId.OrbitalShield, ExpertItemId.SupremeRapidE })
        {
            icons[id] = new Texture2D(8, 8);
            list.Add(new MGEIPopUpFx.EI_ID_Texture { id = id, texture = icons[id] });
        }
        fx.icons = list.ToArray();
        popUp.AddComponent<EffectRelease>();
        // The pop-up pool is added to the pool the loaded level created, which is why this runs
        // after LevelScene.Load.
        PoolUtils.Pool.CreatePrefabPool(new PrefabPool(popUp.transform));
        return icons;
    }

    static Texture PopUpIcon()
    {
        // Reads _MainTex from the icon renderer's shared material so the scenario can compare it
        // by reference with the texture set for an item.
        return Object.FindObjectOfType<MGEIPopUpFx>().psIcon.GetComponent<ParticleSystemRenderer>().sharedMaterial.GetTexture("_MainTex");
    }

    [Fact]
    public void EquippedItemsShowOnTheHudAndRunTheirEffectsUntilTakenOff()
    {
        EngineHost.Reset();
        LevelScene.Register();
        RegisterManager();
        LevelScene.Load(1);
        MGCanvasHUD hud = Object.FindObjectOfType<MGCanvasHUD>();
        MGExpertItem_UI_Selector[] selectors = DebugPanel();
        Dictionary<ExpertItemId, Texture2D> icons = RegisterPopUp();
        // One Step lets the loaded components start, so the HUD and selectors show the equipped
        // items.
        EngineHost.Step();

        ExpertItemHUDSlot slot = hud.expertItems[0];
        Assert.True(slot.gameObject.activeSelf);
        Assert.Equal("Death Ray", slot.txtLabel.text);
        Assert.False(hud.expertItems[1].gameObject.activeSelf);
        // Four options for three database items: value 0 is the entry that later takes an item
        // off, and values 1 to 3 follow the database order, as the later assignments show.
        Assert.Equal(4, selectors[1].ddName.options.Count);
        Assert.Equal(1, selectors[0].ddName.value);
        Assert.Equal(1, selectors[0].ddRarity.value);

        // A live enemy gives the laser something to damage.
        Enemy enemy = PoolUtils.Spawn<Enemy>("EnemyNew", new Vector3(0, 1, 0), Quaternion.identity);
        enemy.SetInfo(1000, -1, 100, 0f, 4f, false, false, 0f, false, 0f, 0, 0f);
        // 0.6 s passes the 0.5 s check interval once, so the Death Ray effect has run and shown
        // its pop-up.
        EngineHost.StepSeconds(0.6f);
        MGLaser laser = MGExpertItemManager.instance.piercingLaser;
        Assert.True(laser.gameObject.activeSelf);
        Assert.Same(icons[ExpertItemId.DeathRay], PopUpIcon());
        // The event of the laser's "Open" clip.
        laser.Fire();
        // The baseline is taken after firing, so the drop below covers only the first second of
        // the beam.
        float hp = enemy.hp;
        EngineHost.StepSeconds(1f);
        // The window brackets 300 for one second, the same figure as the Rare value 0.3 times the
        // 1000 passed first to SetInfo.
        Assert.InRange(hp - enemy.hp, 299f, 330f);
        // Four seconds after firing, the 2 s duration is over and the bar sits part-way through
        // the Rare 8 s cooldown.
        EngineHost.StepSeconds(3f);
        Assert.False(laser.isFiring);
        Assert.InRange(slot.progCooldown.progress, 0.6f, 0.9f);

        // The handlers run synchronously on assignment, so the label is checked before any Step.
        selectors[1].ddName.value = 2;
        // Rarity index 2 selects the third shield value, "3", so the orb at index 2 is active
        // after the next check.
        selectors[1].ddRarity.value = 2;
        Assert.Equal("Orbital Shield", hud.expertItems[1].txtLabel.text);
        EngineHost.StepSeconds(0.6f);
        MGSpinShield spin = MGExpertItemManager.instance.spinShield.GetComponent<MGSpinShield>();
        Assert.True(spin.shields[2].activeSelf);
        // The same 150-pixel drag as in the ship-drag scenario; the shield must move with the
        // player to x = 1.
        EngineHost.SetTouches(new Touch { position = new Vector2(540, 400), phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.SetTouches(new Touch { position = new Vector2(690, 550), phase = TouchPhase.Moved });
        EngineHost.Step();
        Assert.Equal(Player.Instance.transform.position, spin.transform.position);
        Assert.Equal(1f, spin.transform.position.x, 3);

        // A device whose locale writes decimals with a comma reads the item's values all the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // German formatting uses a comma as the decimal separator, so a culture-sensitive parse
        // would not turn "0.2" into 0.2.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // Value 3 equips Supreme Rapid-E in slot 0, and the rarity is still index 1, whose value
        // is "0.2".
        selectors[0].ddName.value = 3;
        EngineHost.StepSeconds(0.6f);
        // The culture is restored before asserting, so only the equip step runs under the German
        // locale.
        CultureInfo.CurrentCulture = culture;
        Assert.Equal(0.2f, GameManager.Instance.mod_ShieldBreakChance.total, 4);
        // Value 0 removes the item: the modifier total falls back to 0 and the slot hides.
        selectors[0].ddName.value = 0;
        Assert.Equal(0f, GameManager.Instance.mod_ShieldBreakChance.total);
        Assert.False(slot.gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DetonatorSetsOffEveryBombInTurnThenEnds()
    {
        EngineHost.Reset();
        GameObject boom = EngineHost.CreatePrefab("BombExplosion");
        // Pooling the explosion prefab lets Spawned count one clone per detonated bomb.
        Pool(boom);
        GameObject go = new GameObject("Detonator");
        MGBombDetonator det = go.AddComponent<MGBombDetonator>();
        det.fxMuzzle = Child("Muzzle", go.transform).AddComponent<ParticleSystem>();
        det.lrLaser = Child("Laser", go.transform).AddComponent<LineRenderer>();
        // Two points: the line runs from the detonator to the bomb currently being set off.
        det.lrLaser.positionCount = 2;
        det.gap = 0.1f;
        // Starting with isFiring set shows that finishing the run clears it.
        det.isFiring = true;
        MGBomb[] bombs = new MGBomb[3];
        for (int i = 0; i < bombs.Length; i++)
        {
            GameObject bullet = new GameObject("Bullet" + i);
            // The bullets sit at x = -1, 0 and 1, three units up.
            bullet.transform.position = new Vector3(i - 1f, 3f, 0f);
            bombs[i] = Child("Bomb", bullet.transform).AddComponent<MGBomb>();
            bombs[i].prefabExplosion = boom.transform;
            UbhBullet ubh = bullet.AddComponent<UbhBullet>();
            det.OnUbhSpawnBomb(ubh);
            // The same bullet is reported twice, and the count of 3 shows that a repeat does not
            // add a second entry.
            det.OnUbhSpawnBomb(ubh);
        }
        Assert.Equal(3, det.bombs.Count);

        bool done = false;
        det.DetonateAll(() => done = true);
        // After three frames the beam is on and aimed at the first bomb, which has not gone off
        // yet.
        EngineHost.Step(3);
        Assert.True(det.lrLaser.enabled);
        Assert.Equal(bombs[0].transform.position, det.lrLaser.GetPosition(1));
        Assert.True(bombs[0].gameObject.activeSelf);
        // Half a second covers three bombs set off 0.1 s apart, after which the callback has run
        // and the list is empty.
        EngineHost.StepSeconds(0.5f);
        Assert.True(done);
        Assert.False(det.isFiring);
        Assert.False(det.lrLaser.enabled);
        Assert.Empty(det.bombs);
        foreach (MGBomb bomb in bombs)
        {
            Assert.False(bomb.gameObject.activeSelf);
        }
        Assert.Equal(3, Spawned("BombExplosion").Count);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void LightningStrikeFiresABeamTurnedWithinItsRange()
    {
        EngineHost.Reset();
        GameObject beam = EngineHost.CreatePrefab("LightningBeam");
        Pool(beam);
        GameObject go = new GameObject("Lightning");
        go.transform.position = new Vector3(2f, 5f, 0f);
        MGLightningStrike strike = go.AddComponent<MGLightningStrike>();
        strike.tRot = Child("Rot", go.transform).transform;
        strike.prefabBeam = beam.transform;
        // The range is a minimum and a maximum in degrees.
        strike.angleRange = new[] { -30f, 30f };
        for (int i = 0; i < 5; i++)
        {
            strike.Fire();
            // DeltaAngle maps the 0–360 Euler reading into -180..180, so -30 read back as 330
            // still compares as -30; the extra 0.01 absorbs float error.
            float z = Mathf.DeltaAngle(0f, strike.tRot.localEulerAngles.z);
            Assert.InRange(z, -30.01f, 30.01f);
        }
        List<Transform> spawned = Spawned("LightningBeam");
        Assert.Equal(5, spawned.Count);
        Assert.True(spawned[4].gameObject.activeSelf);
        // The newest beam takes the strike's position and tRot's rotation.
        Assert.Equal(new Vector3(2f, 5f, 0f), spawned[4].position);
        Assert.Equal(strike.tRot.rotation, spawned[4].rotation);

        // An empty range must not throw: Fire still spawns and leaves tRot at zero.
        strike.angleRange = new float[0];
        strike.Fire();
        Assert.Equal(0f, strike.tRot.localEulerAngles.z);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void SpawnerSendsHealersUpToItsCapAndTheyMendTheWeakestPart()
    {
        EngineHost.Reset();
        BossJobsTests.BossScene();
        GameObject healerPrefab = EngineHost.CreatePrefab("Healer");
        GameObject tool = Child("ToolContainer", healerPrefab.transform);
        MGHealer prefabHealer = healerPrefab.AddComponent<MGHealer>();
        // The prefab's hp of 10 becomes the spawned healer's maxHp.
        prefabHealer.hp = 10f;
        prefabHealer.healingToolContainer = tool.transform;
        prefabHealer.healingTool = Child("Tool", tool.transform).AddComponent<ParticleSystem>();
        prefabHealer.healingRate = 0.1f;
        Pool(healerPrefab);

        GameObject boss = new GameObject("Boss");
        // The boss stays inactive, so Unity never runs its components' Awake; only the module list
        // is used.
        boss.SetActive(false);
        MGBossController_OLD ctrl = boss.AddComponent<MGBossController_OLD>();
        MGBaseModule strong = Child("Strong", boss.transform).AddComponent<MGBaseModule>();
        MGBaseModule weak = Child("Weak", boss.transform).AddComponent<MGBaseModule>();
        MGBaseModule dead = Child("Dead", boss.transform).AddComponent<MGBaseModule>();
        strong.maxHp = weak.maxHp = dead.maxHp = 100f;
        // Shares of 80, 30 and 0 make "Weak" the lowest part still above zero.
        strong.parentHealthShare = 80f;
        weak.parentHealthShare = 30f;
        dead.parentHealthShare = 0f;
        weak.transform.position = new Vector3(0f, 4f, 0f);
        ctrl.childModules = new[] { strong, weak, dead };

        GameObject sp = new GameObject("Spawner");
        // The spawner is kept inactive until its fields are set, so activating it at the end
        // starts it with them in place.
        sp.SetActive(false);
        MGSpawner spawner = sp.AddComponent<MGSpawner>();
        spawner.spawnTweens = new MGTweener[0];
        spawner.prefabShip = healerPrefab;
        spawner.owner = ctrl;
        spawner.maxShipCount = 2;
        spawner.gap = 1f;
        spawner.spawnDelay = 0.5f;
        sp.SetActive(true);

        // With a spawnDelay of 0.5 s there is no ship at 0.4 s and one at 0.6 s.
        EngineHost.StepSeconds(0.4f);
        Assert.Empty(spawner.spawnedShips);
        EngineHost.StepSeconds(0.2f);
        Assert.Single(spawner.spawnedShips);
        MGHealer healer = (MGHealer)spawner.spawnedShips[0];
        Assert.Same(ctrl, healer.targetShip);
        Assert.Same(spawner, healer.parentSpawner);
        Assert.Equal(10f, healer.maxHp);

        // At 1.6 s the second healer has come after the 1 s gap, and the first is healing "Weak"
        // rather than the part at share 0.
        EngineHost.StepSeconds(1f);
        Assert.Same(weak, healer.targetModule);
        Assert.True(healer.healingTool.isPlaying);
        // 30 plus about one second of healing at rate 0.1 of a 100 maxHp gives roughly 40, inside
        // the window.
        Assert.InRange(weak.parentHealthShare, 39f, 44f);
        Assert.Equal(80f, strong.parentHealthShare);
        Assert.Equal(2, spawner.spawnedShips.Count);
        EngineHost.StepSeconds(3f);
        // Three seconds later there are still two: the cap of 2 holds.
        Assert.Equal(2, spawner.GetAliveShipCount());
        Assert.Empty(EngineHost.Exceptions);
    }
}
