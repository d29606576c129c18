using System.Collections.Generic;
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
        go.transform.SetParent(parent, false);
        return go;
    }

    static SpawnPool Pool(params GameObject[] prefabs)
    {
        SpawnPool pool = new GameObject("Pool").AddComponent<SpawnPool>();
        foreach (GameObject prefab in prefabs)
        {
            pool.CreatePrefabPool(new PrefabPool(prefab.transform));
        }
        return pool;
    }

    internal static List<Transform> Spawned(string name)
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform t in PoolUtils.Pool.transform)
        {
            if (t.name.StartsWith(name) && PoolUtils.Pool.IsSpawned(t))
            {
                list.Add(t);
            }
        }
        return list;
    }

    static ExpertItemInfo Info(ExpertItemId id, string name, params float[] cooldowns)
    {
        ExpertItemInfo info = new ExpertItemInfo();
        info.itemId = id;
        info._itemName = name;
        info.icon = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        info.cooldown = new ExpertItem_FloatValues(cooldowns);
        info.duration = new ExpertItem_FloatValues();
        return info;
    }

    // The "ExtraObjects/ExpertItemManager" resource with its database and the orbital-shield prefab.
    static void RegisterManager(SpawnPool pool)
    {
        GameObject prefab = EngineHost.CreatePrefab("ExpertItemManager");
        MGExpertItemManager manager = prefab.AddComponent<MGExpertItemManager>();
        manager.expertItemInfos = new[]
        {
            Info(ExpertItemId.DeathRay, "Death Ray", 10f, 8f, 6f, 4f),
            Info(ExpertItemId.OrbitalShield, "Orbital Shield", 12f),
        };
        GameObject shield = EngineHost.CreatePrefab("SpinShield");
        GameObject[] orbs = { Child("Orb0", shield.transform), Child("Orb1", shield.transform), Child("Orb2", shield.transform) };
        shield.AddComponent<MGSpinShield>().shields = orbs;
        manager.prefabSpinShield = shield.transform;
        pool.CreatePrefabPool(new PrefabPool(shield.transform));
        EngineHost.RegisterResource("ExtraObjects/ExpertItemManager", prefab);
    }

    [Fact]
    public void SelectorEquipsItemByIdAndRarityWithTieredCooldown()
    {
        EngineHost.Reset();
        RegisterManager(Pool());
        GameObject go = new GameObject("Selector");
        MGExpertItem_UI_Selector selector = go.AddComponent<MGExpertItem_UI_Selector>();
        selector.ddName = Child("Name", go.transform).AddComponent<Dropdown>();
        selector.ddRarity = Child("Rarity", go.transform).AddComponent<Dropdown>();
        List<Dropdown.OptionData> names = new List<Dropdown.OptionData> { new Dropdown.OptionData("-"), new Dropdown.OptionData("Death Ray"), new Dropdown.OptionData("Orbital Shield") };
        List<Dropdown.OptionData> rarities = new List<Dropdown.OptionData> { new Dropdown.OptionData("C"), new Dropdown.OptionData("R"), new Dropdown.OptionData("E"), new Dropdown.OptionData("L") };
        selector.SetDDs(names, rarities);

        selector.ddName.value = 1;
        selector.OnChange_ddName(1);
        Assert.Equal(ExpertItemId.None, MGExpertItemManager.instance.equippedExpertItems[1].itemId);

        selector.index = 1;
        selector.ddRarity.value = 2;
        selector.OnChange_ddRarity(2);
        ExpertItem item = MGExpertItemManager.instance.equippedExpertItems[1];
        Assert.Equal(ExpertItemId.DeathRay, item.itemId);
        Assert.Equal(ExpertItemRarity.Epic, item.rarity);
        Assert.Equal("Death Ray", item.info.itemName);
        Assert.Equal(6f, item.cooldown);
        Assert.Equal(0f, item.duration);

        selector.ddName.value = 2;
        selector.ApplyItem();
        Assert.Equal(12f, MGExpertItemManager.instance.equippedExpertItems[1].cooldown);
        Assert.Equal(1, MGExpertItemManager.instance.ItemIdToIndex(ExpertItemId.OrbitalShield));
        Assert.Equal(-1, MGExpertItemManager.instance.ItemIdToIndex(ExpertItemId.Amplifier));

        selector.ddName.value = 0;
        selector.ApplyItem();
        Assert.Equal(ExpertItemId.NONE, MGExpertItemManager.instance.equippedExpertItems[1].itemId);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void HudSlotShowsItemAndDeactivationStopsItsShieldAndRecordsUsage()
    {
        EngineHost.Reset();
        LevelScene.Register();
        LevelScene.Load(1);
        EngineHost.Step();
        RegisterManager(PoolUtils.Pool);

        GameObject go = new GameObject("Slot");
        ExpertItemHUDSlot slot = go.AddComponent<ExpertItemHUDSlot>();
        slot.txtLabel = Child("Label", go.transform).AddComponent<Text>();
        slot.icon = Child("Icon", go.transform).AddComponent<Image>();
        slot.prog = Child("Prog", go.transform).AddComponent<MGProgressBar>();
        slot.prog.imgFill = Child("Fill", slot.prog.transform).AddComponent<Image>();
        slot.progCooldown = Child("Cooldown", go.transform).AddComponent<MGProgressBar>();
        slot.progCooldown.imgFill = Child("Fill", slot.progCooldown.transform).AddComponent<Image>();

        ExpertItem item = new ExpertItem { itemId = ExpertItemId.OrbitalShield, rarity = ExpertItemRarity.Rare };
        slot.SetItem(item);
        Assert.True(go.activeSelf);
        Assert.Equal("Orbital Shield", slot.txtLabel.text);
        Assert.Same(item.info.icon, slot.icon.sprite);
        Assert.False(slot.txtLabel.gameObject.activeSelf);

        MGExpertItemManager.instance.ActivateSpinShield(2);
        GameObject shield = MGExpertItemManager.instance.spinShield;
        MGSpinShield spin = shield.GetComponent<MGSpinShield>();
        Assert.True(spin.shields[1].activeSelf);
        Assert.False(spin.shields[2].activeSelf);
        EngineHost.Step();
        Assert.Equal(Player.Instance.transform.position, shield.transform.position);

        slot.prog.TweenProgress(1f, 0f, 4f);
        EngineHost.StepSeconds(2f);
        Assert.InRange(slot.prog.progress, 0.4f, 0.6f);
        slot.DeactivateSlot();
        Assert.False(shield.activeSelf);
        Assert.Equal(0f, slot.prog.progress);
        Assert.Equal(0.4f, slot.icon.color.a, 3);
        Assert.InRange(((Dictionary<ExpertItemId, float>)typeof(GameManager).GetField("expertItemUsage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameManager.Instance))[ExpertItemId.OrbitalShield], 1.9f, 2.1f);
        EngineHost.Step();
        Assert.Equal(0f, slot.prog.progress);

        slot.ClearSlot();
        Assert.False(go.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void PopUpFxGivesEachItemItsOwnIconMaterial()
    {
        EngineHost.Reset();
        GameObject go = new GameObject("EIPopUp");
        go.SetActive(false);
        MGEIPopUpFx fx = go.AddComponent<MGEIPopUpFx>();
        fx.psIcon = Child("Icon", go.transform).AddComponent<ParticleSystem>();
        ParticleSystemRenderer ren = fx.psIcon.GetComponent<ParticleSystemRenderer>() ?? fx.psIcon.gameObject.AddComponent<ParticleSystemRenderer>();
        Material shared = new Material(Shader.Find("Sprites/Default"));
        ren.sharedMaterial = shared;
        Texture2D ray = new Texture2D(8, 8), orb = new Texture2D(8, 8), custom = new Texture2D(8, 8);
        fx.icons = new[]
        {
            new MGEIPopUpFx.EI_ID_Texture { id = ExpertItemId.DeathRay, texture = ray },
            new MGEIPopUpFx.EI_ID_Texture { id = ExpertItemId.OrbitalShield, texture = orb },
        };
        go.SetActive(true);

        fx.SetIcon(ExpertItemId.DeathRay);
        Material rayMat = ren.sharedMaterial;
        Assert.Same(ray, rayMat.GetTexture("_MainTex"));
        fx.SetIcon(ExpertItemId.OrbitalShield);
        Assert.Same(orb, ren.sharedMaterial.GetTexture("_MainTex"));
        fx.SetIcon(ExpertItemId.DeathRay);
        Assert.Same(rayMat, ren.sharedMaterial);
        fx.SetIcon(custom);
        Assert.Same(custom, ren.sharedMaterial.GetTexture("_MainTex"));
        Assert.Null(shared.GetTexture("_MainTex"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DetonatorSetsOffEveryBombInTurnThenEnds()
    {
        EngineHost.Reset();
        GameObject boom = EngineHost.CreatePrefab("BombExplosion");
        Pool(boom);
        GameObject go = new GameObject("Detonator");
        MGBombDetonator det = go.AddComponent<MGBombDetonator>();
        det.fxMuzzle = Child("Muzzle", go.transform).AddComponent<ParticleSystem>();
        det.lrLaser = Child("Laser", go.transform).AddComponent<LineRenderer>();
        det.lrLaser.positionCount = 2;
        det.gap = 0.1f;
        det.isFiring = true;
        MGBomb[] bombs = new MGBomb[3];
        for (int i = 0; i < bombs.Length; i++)
        {
            GameObject bullet = new GameObject("Bullet" + i);
            bullet.transform.position = new Vector3(i - 1f, 3f, 0f);
            bombs[i] = Child("Bomb", bullet.transform).AddComponent<MGBomb>();
            bombs[i].prefabExplosion = boom.transform;
            UbhBullet ubh = bullet.AddComponent<UbhBullet>();
            det.OnUbhSpawnBomb(ubh);
            det.OnUbhSpawnBomb(ubh);
        }
        Assert.Equal(3, det.bombs.Count);

        bool done = false;
        det.DetonateAll(() => done = true);
        EngineHost.Step(3);
        Assert.True(det.lrLaser.enabled);
        Assert.Equal(bombs[0].transform.position, det.lrLaser.GetPosition(1));
        Assert.True(bombs[0].gameObject.activeSelf);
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
        strike.angleRange = new[] { -30f, 30f };
        for (int i = 0; i < 5; i++)
        {
            strike.Fire();
            float z = Mathf.DeltaAngle(0f, strike.tRot.localEulerAngles.z);
            Assert.InRange(z, -30.01f, 30.01f);
        }
        List<Transform> spawned = Spawned("LightningBeam");
        Assert.Equal(5, spawned.Count);
        Assert.True(spawned[4].gameObject.activeSelf);
        Assert.Equal(new Vector3(2f, 5f, 0f), spawned[4].position);
        Assert.Equal(strike.tRot.rotation, spawned[4].rotation);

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
        prefabHealer.hp = 10f;
        prefabHealer.healingToolContainer = tool.transform;
        prefabHealer.healingTool = Child("Tool", tool.transform).AddComponent<ParticleSystem>();
        prefabHealer.healingRate = 0.1f;
        Pool(healerPrefab);

        GameObject boss = new GameObject("Boss");
        boss.SetActive(false);
        MGBossController_OLD ctrl = boss.AddComponent<MGBossController_OLD>();
        MGBaseModule strong = Child("Strong", boss.transform).AddComponent<MGBaseModule>();
        MGBaseModule weak = Child("Weak", boss.transform).AddComponent<MGBaseModule>();
        MGBaseModule dead = Child("Dead", boss.transform).AddComponent<MGBaseModule>();
        strong.maxHp = weak.maxHp = dead.maxHp = 100f;
        strong.parentHealthShare = 80f;
        weak.parentHealthShare = 30f;
        dead.parentHealthShare = 0f;
        weak.transform.position = new Vector3(0f, 4f, 0f);
        ctrl.childModules = new[] { strong, weak, dead };

        GameObject sp = new GameObject("Spawner");
        sp.SetActive(false);
        MGSpawner spawner = sp.AddComponent<MGSpawner>();
        spawner.spawnTweens = new MGTweener[0];
        spawner.prefabShip = healerPrefab;
        spawner.owner = ctrl;
        spawner.maxShipCount = 2;
        spawner.gap = 1f;
        spawner.spawnDelay = 0.5f;
        sp.SetActive(true);

        EngineHost.StepSeconds(0.4f);
        Assert.Empty(spawner.spawnedShips);
        EngineHost.StepSeconds(0.2f);
        Assert.Single(spawner.spawnedShips);
        MGHealer healer = (MGHealer)spawner.spawnedShips[0];
        Assert.Same(ctrl, healer.targetShip);
        Assert.Same(spawner, healer.parentSpawner);
        Assert.Equal(10f, healer.maxHp);

        EngineHost.StepSeconds(1f);
        Assert.Same(weak, healer.targetModule);
        Assert.True(healer.healingTool.isPlaying);
        Assert.InRange(weak.parentHealthShare, 39f, 44f);
        Assert.Equal(80f, strong.parentHealthShare);
        Assert.Equal(2, spawner.spawnedShips.Count);
        EngineHost.StepSeconds(3f);
        Assert.Equal(2, spawner.GetAliveShipCount());
        Assert.Empty(EngineHost.Exceptions);
    }
}
