/*
 * Checks ship-related features, either in a loaded level 1 scene or on bare objects: the HUD's
 * heat and goo display, debuff zones, EMP and ice-column stuns, heating by flame and chilling by
 * frost, skin switching and thrown dead pieces, glow layers, elemental trails, and time-body
 * rewind. Read pulls private fields by reflection, so tests can observe temperature and debuff end
 * times. PlayLevel resets the host and loads the scene. Hazard and DragShip pair up: Hazard places
 * a trigger at the offset that a matching DragShip call moves the ship onto. Every test ends by
 * requiring that the host recorded no exceptions.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlayerExtrasJobsTests
{
    /// <summary>
    /// Reads a non-public instance field by name. GetField returns null for a wrong name, so a
    /// renamed field surfaces as a NullReferenceException inside the test.
    /// </summary>
    static T Read<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    static float Temperature()
    {
        // Uses Player.Instance, so a level must already be loaded.
        return Read<float>(Player.Instance, "temperature");
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays is false, so the new child keeps its default local transform and sits
        // exactly on its parent.
        go.transform.SetParent(parent, false);
        return go;
    }

    // The "Level" scene of level 1, with its HUD canvas, a moment after it starts.
    static MGCanvasHUD PlayLevel()
    {
        EngineHost.Reset();
        // The scene is registered before Load(1), and 10 frames then let its startup code run
        // before the HUD is fetched.
        LevelScene.Register();
        LevelScene.Load(1);
        EngineHost.Step(10);
        return Object.FindObjectOfType<MGCanvasHUD>();
    }

    // A hazard's trigger box 1.5 right of and 1 above the ship, where DragShip(1.5, 1) takes it.
    static GameObject Hazard(string name)
    {
        GameObject go = new GameObject(name);
        // Measured from the ship's position at call time, so it must be called before the ship
        // moves.
        go.transform.position = Player.Instance.transform.position + new Vector3(1.5f, 1f, 0f);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    // A finger drags the ship by (dx, dy) world units (150 screen pixels each) and lets go; a physics step follows.
    static void DragShip(float dx, float dy)
    {
        EngineHost.SetTouches(new Touch { position = new Vector2(540f, 400f), phase = TouchPhase.Began });
        EngineHost.Step();
        // 150 pixels per world unit: DragShip(1.5, 1) moves the finger from (540, 400) to (765,
        // 550).
        EngineHost.SetTouches(new Touch { position = new Vector2(540f + 150f * dx, 400f + 150f * dy), phase = TouchPhase.Moved });
        EngineHost.Step();
        // An empty touch list is the release; the two frames after it let a trigger contact
        // register before the caller asserts.
        EngineHost.SetTouches();
        EngineHost.Step(2);
    }

    [Fact]
    public void HudShowsTheShipsHeatAndAcidGooAndItsButtonsFollowTheShip()
    {
        MGCanvasHUD hud = PlayLevel();
        // At the start the ship is at 25 degrees, shown without decimals, with the bar half full
        // in the normal color.
        Assert.Equal("25º", hud.txtTemperature.text);
        Assert.Equal(0.5f, hud.imgTemperatureFill.fillAmount);
        Assert.Equal(hud.colorTempNorm, hud.imgTemperatureFill.color);

        GameObject flame = Hazard("Flame");
        flame.AddComponent<MGFlameCollider>().tempPerSec = 30f;
        // An acid stream pours down onto the flame (a system turned 90 degrees about x emits down the screen).
        GameObject acid = new GameObject("AcidStream");
        acid.SetActive(false);
        acid.transform.position = flame.transform.position + new Vector3(0f, 3f, 0f);
        acid.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        ParticleSystem ps = acid.AddComponent<ParticleSystem>();
        MGElementalParticle elemental = acid.AddComponent<MGElementalParticle>();
        elemental.element = ElementType.Acid;
        // tempPerHit 0 means the acid adds goo but no heat, so the temperature assertions below
        // track the flame alone.
        elemental.tempPerHit = 0f;
        MGParticleGroup group = acid.AddComponent<MGParticleGroup>();
        group.playOnEnable = true;
        group.pss = new[] { ps };
        acid.SetActive(true);
        // While the ship is still away from both hazards, a second of play changes neither heat
        // nor goo.
        EngineHost.StepSeconds(1f);
        Assert.Equal("25º", hud.txtTemperature.text);
        Assert.Equal(0f, hud.cgGoo.alpha);

        // Moves the ship into the flame box, beneath the acid stream.
        DragShip(1.5f, 1f);
        EngineHost.StepSeconds(1.5f);
        // After 1.5 s at 30 per second the heat passes the burned threshold, and every
        // burned-state visual is checked.
        Assert.True(Temperature() > hud.tempBurned);
        // The label is the temperature rounded to a whole number with "º" appended.
        Assert.Equal(Temperature().ToString("F0") + "º", hud.txtTemperature.text);
        Assert.Equal(1f, hud.imgTemperatureFill.fillAmount);
        Assert.Equal(hud.colorTempBurn, hud.imgTemperatureFill.color);
        Assert.Equal(hud.colorTempBurn, hud.imgTemperatureFillEnd.color);
        Assert.True(hud.imgMarkBurned.enabled);
        Assert.Equal(1f, hud.cgTemperature.alpha);
        Assert.Equal(hud.screenColorBurned, hud.imgScreenColor.color);
        Assert.Equal(1f, hud.imgGoo.fillAmount);
        Assert.Equal(0.9f, hud.cgGoo.alpha);
        Assert.True(hud.gooShakeHint.activeSelf);

        Vector3 ship = Player.Instance.transform.position;
        // The bomb button sits 0.4 left of the ship and the shield button 0.4 right of it at the
        // same height, checked to three decimals after the move.
        Assert.Equal(ship.x - 0.4f, hud.buttonBomb.transform.position.x, 3);
        Assert.Equal(ship.x + 0.4f, hud.buttonShield.transform.position.x, 3);
        Assert.Equal(ship.y, hud.buttonShield.transform.position.y, 3);

        // The editor's "ALIGN SKILL CDS" menu puts each skill cooldown bar on its anchor.
        hud.progSkillCd = new[] { new GameObject("SkillCd").AddComponent<MGProgressBar>() };
        // Bars and anchors are paired by index, so one bar needs one anchor.
        hud.progSkillAnchors_1v1 = new[] { hud.bombAnchor };
        hud.AlignSkillCd();
        Assert.Equal(hud.bombAnchor.position, hud.progSkillCd[0].transform.position);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DebuffZoneSetsItsDebuffOnTheShipWithoutStacking()
    {
        PlayLevel();
        MGSetPlayerDebuff zone = Hazard("JamZone").AddComponent<MGSetPlayerDebuff>();
        zone.debuffType = PlayerDebuff.Jammed;
        zone.duration = 2f;
        // canStack false means re-entering the zone must not push the end time later.
        zone.canStack = false;
        zone.customCharFx = EngineHost.CreatePrefab("JamFx");
        // GetValue returns the array object itself, so later indexing sees writes the controller
        // makes into it, as long as it keeps that same array.
        float[] endTimes = Read<float[]>(PlayerController.Instance, "debuffEndTime");
        Assert.Equal(0f, endTimes[(int)PlayerDebuff.Jammed]);

        DragShip(1.5f, 1f);
        float end = endTimes[(int)PlayerDebuff.Jammed];
        // The end time lies 1.9 to 2 s ahead: the 2 s duration minus the few frames since the ship
        // entered.
        Assert.InRange(end - Time.time, 1.9f, 2f);
        // The custom effect is spawned as a child of the ship.
        Assert.NotNull(Player.Instance.transform.Find("JamFx(Clone)"));
        // Leaving and re-entering must leave the recorded end time unchanged.
        DragShip(-1.5f, -1f);
        DragShip(1.5f, 1f);
        Assert.Equal(end, endTimes[(int)PlayerDebuff.Jammed]);
        EngineHost.StepSeconds(2f);
        // Once the 2 s run out, the effect child is gone.
        Assert.Null(Player.Instance.transform.Find("JamFx(Clone)"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void EmpAndIceColumnStunTheEnemies()
    {
        PlayLevel();
        // Moves the ship aside before waiting for enemies.
        DragShip(3f, 0f);
        // Waits at most 600 frames for two enemies; if fewer appear, enemies[1] below throws.
        for (int i = 0; i < 600 && Object.FindObjectsOfType<Enemy>().Length < 2; i++)
        {
            EngineHost.Step();
        }
        Enemy[] enemies = Object.FindObjectsOfType<Enemy>();
        Vector3 stunnedAt = enemies[1].transform.position;
        GameObject empObj = new GameObject("EMP");
        empObj.SetActive(false);
        MGEMP emp = empObj.AddComponent<MGEMP>();
        emp.damage = 1f;
        emp.duration = 1f;
        empObj.SetActive(true);
        // Both enemies read 2 hp right after the EMP is switched on.
        Assert.Equal(new[] { 2f, 2f }, new[] { enemies[0].hp, enemies[1].hp });
        // With a 1 s stun, the second enemy is unmoved at 0.9 s but has moved by 1.4 s.
        EngineHost.StepSeconds(0.9f);
        Assert.Equal(stunnedAt, enemies[1].transform.position);
        EngineHost.StepSeconds(0.5f);
        Assert.NotEqual(stunnedAt, enemies[1].transform.position);

        // An ice column (its collider on, as the scene places it) stands where the first enemy flies.
        GameObject column = new GameObject("IceColumn");
        column.SetActive(false);
        column.transform.position = enemies[0].transform.position;
        MGIceColumn ice = column.AddComponent<MGIceColumn>();
        ice.col = column.AddComponent<BoxCollider2D>();
        ice.col.isTrigger = true;
        ((BoxCollider2D)ice.col).size = new Vector2(0.2f, 20f);
        // A kinematic body on the column lets trigger contacts be reported against it.
        column.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        ice.line = column.AddComponent<LineRenderer>();
        ice.frozenDur = 1f;
        column.SetActive(true);
        // Two frames let the contact register before the frozen position is taken.
        EngineHost.Step(2);
        Vector3 frozenAt = enemies[0].transform.position;
        EngineHost.StepSeconds(0.9f);
        Assert.Equal(frozenAt, enemies[0].transform.position);
        // Freezing stops the enemy without costing it hp.
        Assert.Equal(2f, enemies[0].hp);
        EngineHost.StepSeconds(0.5f);
        Assert.NotEqual(frozenAt, enemies[0].transform.position);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FlamesHeatAndFrostChillsThePlayer()
    {
        PlayLevel();
        Vector3 shipPos = Player.Instance.transform.position;
        float start = Temperature();

        GameObject flame = new GameObject("Flame");
        flame.transform.position = shipPos;
        flame.AddComponent<BoxCollider2D>().isTrigger = true;
        flame.AddComponent<MGFlameCollider>().tempPerSec = 30f;
        EngineHost.StepSeconds(1f);
        // 30 per second for 1 s must raise the heat by 10 to 30 degrees.
        Assert.InRange(Temperature() - start, 10f, 30f);
        Object.Destroy(flame);
        // Destroy takes effect at the end of the frame, so one step is needed before sampling.
        EngineHost.Step();
        float heated = Temperature();
        EngineHost.StepSeconds(0.5f);
        // With no source nearby the heat holds steady for 0.5 s.
        Assert.Equal(heated, Temperature());

        GameObject frost = new GameObject("Frost");
        frost.SetActive(false);
        frost.transform.position = shipPos + new Vector3(1f, 0f, 0f);
        MGFreezingExplosion freeze = frost.AddComponent<MGFreezingExplosion>();
        // An empty array, so exploding has nothing extra to switch off.
        freeze.disableOnExp = new GameObject[0];
        frost.SetActive(true);
        EngineHost.Step();
        // Enabling the frost alone changes nothing; only Explode chills.
        Assert.Equal(heated, Temperature());
        freeze.Explode();
        // Explode drops the heat by 20 at once, to three decimals.
        Assert.Equal(heated - 20f, Temperature(), 3);
        EngineHost.StepSeconds(1f);
        // About 10 more degrees are lost over the next second: the total ends 28 to 31 below the
        // heated value.
        Assert.InRange(Temperature(), heated - 31f, heated - 28f);

        // Fire beats acid and loses to ice; acid beats electro; electro beats ice; fire against
        // electro has no counter.
        Assert.Equal(ElementCounter.Stronger, MGElementManager.GetCounterState(ElementType.Fire, ElementType.Acid));
        Assert.Equal(ElementCounter.Weaker, MGElementManager.GetCounterState(ElementType.Fire, ElementType.Ice));
        Assert.Equal(ElementCounter.Stronger, MGElementManager.GetCounterState(ElementType.Acid, ElementType.Electro));
        Assert.Equal(ElementCounter.Stronger, MGElementManager.GetCounterState(ElementType.Electro, ElementType.Ice));
        Assert.Equal(ElementCounter.None, MGElementManager.GetCounterState(ElementType.Fire, ElementType.Electro));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A ship skin as the real scene holds it: a glow group and one dead piece to throw.
    static MGShipSkin Skin(string name, Transform controller)
    {
        MGShipSkin skin = Child(name, controller).AddComponent<MGShipSkin>();
        skin.relink_AttachExistance = new MGAttachExistance[0];
        skin.spriteGlowGroup = skin.gameObject.AddComponent<MGSpriteGlowGroup>();
        skin.spriteGlowGroup.spriteGlows = new[] { Child("Glow", skin.transform).AddComponent<SpriteGlow.SpriteGlowEffect>() };
        GameObject piece = Child("DeadPiece", skin.transform);
        piece.SetActive(false);
        skin.deadExpPieces = new[] { piece };
        return skin;
    }

    [Fact]
    public void ShipSkinsChangeGlowAndThrowTheirPiecesWhenTheShipDies()
    {
        EngineHost.Reset();
        // A fixed seed makes the random throw of the dead piece repeat from run to run.
        UnityEngine.Random.InitState(7);
        LevelScene.Register();
        LevelScene.Load(1);
        EngineHost.Step();
        GameObject skins = Child("Skins", Player.Instance.transform);
        // Inactive until every field is set, so enable-time code sees the full setup.
        skins.SetActive(false);
        MGShipSkinController controller = skins.AddComponent<MGShipSkinController>();
        controller.shipIndex = 1;
        controller.relink_AttachExistance = new GameObject[0];
        controller.relink_LaserContainers = new MGArrayGameObject[0];
        controller.evolveAnims = new Animator[0];
        controller.skins = new[] { Skin("Skin0", skins.transform), Skin("Skin1", skins.transform) };
        skins.SetActive(true);
        EngineHost.Step();
        // Skin 0 is the only one shown at first.
        Assert.True(controller.skins[0].gameObject.activeSelf);
        Assert.False(controller.skins[1].gameObject.activeSelf);

        controller.ChangeSkin(1);
        EngineHost.Step();
        Assert.False(controller.skins[0].gameObject.activeSelf);
        Assert.True(controller.skins[1].gameObject.activeSelf);
        SpriteGlow.SpriteGlowEffect glow = controller.skins[1].spriteGlowGroup.spriteGlows[0];
        controller.skins[1].spriteGlowGroup.TweenBrightnessMult(0.5f, 1f, 0f);
        // Brightness reads 0 right after the call, between 0.5 and 1.5 at 0.25 s, and 2 by 0.55 s.
        Assert.Equal(0f, glow.GlowBrightness);
        EngineHost.StepSeconds(0.25f);
        Assert.InRange(glow.GlowBrightness, 0.5f, 1.5f);
        EngineHost.StepSeconds(0.3f);
        Assert.Equal(2f, glow.GlowBrightness);

        Vector3 shipPos = Player.Instance.transform.position;
        // The shared HitShip helper kills the ship and the game turns to GameOver.
        PopupJobsTests.HitShip();
        Assert.Equal(GameManager.State.GameOver, GameManager.state);
        GameObject thrown = GameObject.Find("DeadPiece(Clone)");
        Assert.NotNull(thrown);
        Assert.True(thrown.activeInHierarchy);
        // The thrown piece is a clone with no parent, so it no longer follows the ship.
        Assert.Null(thrown.transform.parent);
        EngineHost.StepSeconds(0.5f);
        // Within 0.5 s it has moved more than 0.1 from where the ship died.
        Assert.True(Vector3.Distance(shipPos, thrown.transform.position) > 0.1f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void MergedSkinInPlayCallsBackWhenItsIntroFlashEnds()
    {
        PlayLevel();
        GameObject go = Child("Skin3Merge", Player.Instance.transform);
        go.SetActive(false);
        MGShipSkin_3Sub_Merge skin = go.AddComponent<MGShipSkin_3Sub_Merge>();
        skin.anim = Child("Anim", go.transform).AddComponent<Animator>();
        skin.tGuns = new Transform[0];
        skin.los = go.AddComponent<MGLineOfSight>();
        skin.flashes = new List<SpriteRenderer> { Child("Flash", go.transform).AddComponent<SpriteRenderer>() };
        go.SetActive(true);
        EngineHost.Step();
        bool flashEnded = false;
        // A 0.5 s flash; by 0.6 s FlashMult is back at 1 and the callback has run.
        skin.PlayIntro(false, 0.5f, () => flashEnded = true);
        EngineHost.StepSeconds(0.6f);
        Assert.Equal(1f, skin.FlashMult);
        Assert.True(flashEnded);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GlowLayersAreMadeForEachBaseRendererOfANewGroup()
    {
        EngineHost.Reset();
        GameObject skin = new GameObject("Skin");
        MGSpriteGlowGroup group = skin.AddComponent<MGSpriteGlowGroup>();
        group.spriteGlows = new SpriteGlow.SpriteGlowEffect[0];
        group.baseRenderers = new[] { Child("Body", skin.transform).AddComponent<SpriteRenderer>(), Child("Wing", skin.transform).AddComponent<SpriteRenderer>() };
        // One glow per base renderer, each parented to its renderer and named "[SpriteGlow] "
        // followed by the renderer's name.
        group.CreateLayers();
        Assert.Equal(2, group.spriteGlows.Length);
        Assert.Equal(group.baseRenderers[1].transform, group.spriteGlows[1].transform.parent);
        Assert.Equal("[SpriteGlow] Wing", group.spriteGlows[1].name);

        // The wing leaves the base renderers: its old layer goes with the next build.
        group.baseRenderers = new[] { group.baseRenderers[0] };
        group.CreateLayers();
        Assert.Single(group.spriteGlows);
        // The body's layer stays in place while the wing's layer is gone.
        Assert.NotNull(skin.transform.Find("Body/[SpriteGlow] Body"));
        Assert.Null(skin.transform.Find("Wing/[SpriteGlow] Wing"));
        Assert.Empty(EngineHost.Exceptions);
    }

    // A prefab of ship skins in the editor, not playing: one skin whose body carries a glow layer.
    static MGShipSkinController GlowSkins(string name)
    {
        GameObject root = new GameObject(name);
        root.SetActive(false);
        MGShipSkinController controller = root.AddComponent<MGShipSkinController>();
        MGShipSkin skin = Child("Skin0", root.transform).AddComponent<MGShipSkin>();
        skin.spriteGlowGroup = skin.gameObject.AddComponent<MGSpriteGlowGroup>();
        GameObject body = Child("Body", skin.transform);
        body.AddComponent<SpriteRenderer>();
        Child("[SpriteGlow] Body", body.transform).AddComponent<SpriteGlow.SpriteGlowEffect>();
        // Collects the glow layer already placed under the body.
        skin.spriteGlowGroup.FindAllSpriteGlows();
        controller.skins = new[] { skin };
        return controller;
    }

    [Fact]
    public void CopySpriteGlowsPutsTheSourceGlowsInPlaceOfTheOldOnes()
    {
        EngineHost.Reset();
        MGShipSkinController from = GlowSkins("From");
        MGShipSkinController to = GlowSkins("To");
        GameObject old = to.skins[0].transform.Find("Body/[SpriteGlow] Body").gameObject;
        to.copyFrom = from;
        // The target's old glow is replaced by one copied from the source, under the matching
        // body.
        to.CopySpriteGlows();
        SpriteGlow.SpriteGlowEffect glow = Assert.Single(to.skins[0].spriteGlowGroup.spriteGlows);
        // Unity's == reports a destroyed object as null, which Assert.Null would not detect.
        Assert.True(old == null);
        Assert.Equal(to.skins[0].transform.Find("Body"), glow.transform.parent);
        Assert.Equal("[SpriteGlow] Body", glow.name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ElementalTrailPlaysTheTrailOfItsElementAndNoneHasNone()
    {
        EngineHost.Reset();
        GameObject fire = EngineHost.CreatePrefab("Fire");
        fire.AddComponent<ParticleSystem>();
        // Registered under this resource path; the Fire trail loads it when it is enabled.
        EngineHost.RegisterResource("MG/ElemTrail_Fire", fire);
        var trails = new MGElementalTrail[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject go = new GameObject("Trail" + i);
            go.SetActive(false);
            trails[i] = go.AddComponent<MGElementalTrail>();
            trails[i].elemType = i == 0 ? ElementType.Fire : ElementType.None;
            trails[i].activateOnEnabled = true;
            go.SetActive(true);
        }

        Assert.True(trails[0].psElemTrail.isPlaying);
        // The played system is named after the resource path's last segment, not after the
        // prefab's "Fire".
        Assert.Equal("ElemTrail_Fire", trails[0].psElemTrail.name);
        Assert.Null(trails[1].psElemTrail);
        // A trail of ElementType.None has no system, and turning it off must still not throw.
        trails[1].ActivateTrail(false);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TimeBodyRewindsTheRecordedFlight()
    {
        EngineHost.Reset();
        GameObject piece = new GameObject("Piece");
        MGTimeBody body = piece.AddComponent<MGTimeBody>();
        // Played before anything is recorded, it has nothing to replay.
        body.PlayForward();
        Assert.Empty(EngineHost.Exceptions);
        // The static isPlayingRewind flag, shared by every time body, is on once recording starts.
        body.StartRecording();
        Assert.True(MGTimeBody.isPlayingRewind);
        // 20 frames climbing 0.1 per frame to y = 2 while turning 9 degrees per frame to 180.
        for (int i = 1; i <= 20; i++)
        {
            piece.transform.position = new Vector3(0f, i * 0.1f, 0f);
            piece.transform.rotation = Quaternion.Euler(0f, 0f, i * 9f);
            EngineHost.Step();
        }

        body.PlayBackward(true);
        EngineHost.Step(5);
        // Five frames back, the replay is between y 1.2 and 1.8.
        Assert.InRange(piece.transform.position.y, 1.2f, 1.8f);
        Assert.True(MGTimeBody.isPlayingRewind);
        EngineHost.Step(20);
        // After the full rewind the piece is back at its pose before the first recorded step, and
        // the flag is cleared.
        Assert.Equal(Vector3.zero, piece.transform.position);
        Assert.Equal(Quaternion.identity, piece.transform.rotation);
        Assert.False(MGTimeBody.isPlayingRewind);

        body.PlayForward(true);
        EngineHost.Step(25);
        // 25 forward frames are enough to replay all 20 recorded ones, ending back at y = 2.
        Assert.Equal(2f, piece.transform.position.y, 3);

        // Two seconds of climbing recorded with a half-second limit replay from the last half second.
        MGTimeBody.SetDuration(0.5f);
        body.StartRecording();
        for (int i = 1; i <= 120; i++)
        {
            piece.transform.position = new Vector3(0f, i * 0.01f, 0f);
            EngineHost.Step();
        }
        body.PlayForward(true);
        // The climb ends at y = 1.2. A start near 0.9 means the replay began about 30 frames
        // before the end, where the half-second limit cut the recording.
        Assert.InRange(piece.transform.position.y, 0.85f, 0.95f);
        Assert.Empty(EngineHost.Exceptions);
    }
}
