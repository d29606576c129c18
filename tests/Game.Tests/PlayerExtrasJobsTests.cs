using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerExtrasJobsTests
{
    static float Temperature()
    {
        return (float)typeof(Player).GetField("temperature", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Player.Instance);
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    // The HUD canvas of the Level scene, with the expert item slot prefab its Awake builds the slots from.
    internal static MGCanvasHUD Hud()
    {
        GameObject canvas = new GameObject("CanvasHUD");
        canvas.SetActive(false);
        MGCanvasHUD hud = canvas.AddComponent<MGCanvasHUD>();
        hud.tStage = Child("Stage", canvas.transform).transform;
        hud.tStage.position = new Vector3(3f, 2f, 0f);
        hud.expertItemContainer = Child("ExpertItems", canvas.transform).transform;
        hud.expertItemPrefab = EngineHost.CreatePrefab("ExpertItemSlot");
        ExpertItemHUDSlot slot = hud.expertItemPrefab.AddComponent<ExpertItemHUDSlot>();
        slot.txtLabel = Child("Label", slot.transform).AddComponent<Text>();
        slot.icon = Child("Icon", slot.transform).AddComponent<Image>();
        slot.prog = Child("Prog", slot.transform).AddComponent<MGProgressBar>();
        slot.prog.imgFill = Child("Fill", slot.prog.transform).AddComponent<Image>();
        slot.progCooldown = Child("Cooldown", slot.transform).AddComponent<MGProgressBar>();
        slot.progCooldown.imgFill = Child("Fill", slot.progCooldown.transform).AddComponent<Image>();
        hud.cgTimeFuelBG = Child("TimeFuelBG", canvas.transform).AddComponent<CanvasGroup>();
        hud.animDialog = Child("Dialog", canvas.transform).AddComponent<Animator>();
        hud.cgGoo = Child("Goo", canvas.transform).AddComponent<CanvasGroup>();
        hud.cgGoo.alpha = 0f;
        hud.imgGoo = Child("GooFill", hud.cgGoo.transform).AddComponent<Image>();
        hud.gooShakeHint = Child("GooHint", hud.cgGoo.transform);
        hud.gooShakeHint.SetActive(false);
        hud.txtTemperature = Child("Temperature", canvas.transform).AddComponent<Text>();
        hud.imgTemperatureFill = Child("TempFill", canvas.transform).AddComponent<Image>();
        hud.imgTemperatureFillEnd = Child("TempFillEnd", canvas.transform).AddComponent<Image>();
        hud.imgScreenColor = Child("ScreenColor", canvas.transform).AddComponent<Image>();
        canvas.SetActive(true);
        return hud;
    }

    [Fact]
    public void HudShowsTemperatureAndGooOncePerFrameAndTintsTheScreen()
    {
        EngineHost.Reset();
        MGCanvasHUD hud = Hud();

        Assert.Equal(Vector3.zero, hud.tStage.position);
        Assert.Equal(2, hud.expertItemContainer.childCount);
        Assert.False(hud.expertItems[1].gameObject.activeSelf);

        hud.SetTemperature(12f, 0.25f);
        hud.SetTemperature(42.4f);
        EngineHost.Step();
        Assert.Equal("42º", hud.txtTemperature.text);
        Assert.Equal(0.25f, hud.imgGoo.fillAmount);
        Assert.Equal(0.9f, hud.cgGoo.alpha);
        Assert.True(hud.gooShakeHint.activeSelf);

        hud.SetTemperature(-1f, 0f);
        hud.SetScreenColor(Color.red);
        EngineHost.StepSeconds(1.5f);
        Assert.Equal("42º", hud.txtTemperature.text);
        Assert.Equal(0f, hud.cgGoo.alpha);
        Assert.False(hud.gooShakeHint.activeSelf);
        Assert.Equal(Color.red, hud.imgScreenColor.color);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FlamesHeatAndFrostChillsThePlayer()
    {
        EngineHost.Reset();
        LevelScene.Register();
        LevelScene.Load(1);
        EngineHost.Step();
        Vector3 shipPos = Player.Instance.transform.position;

        GameObject flame = new GameObject("Flame");
        flame.transform.position = shipPos;
        flame.AddComponent<BoxCollider2D>().isTrigger = true;
        flame.AddComponent<MGFlameCollider>().tempPerSec = 30f;
        EngineHost.StepSeconds(1f);
        Assert.InRange(Temperature(), 10f, 30f);
        Object.Destroy(flame);
        EngineHost.Step();
        float heated = Temperature();
        EngineHost.StepSeconds(0.5f);
        Assert.Equal(heated, Temperature());

        GameObject frost = new GameObject("Frost");
        frost.SetActive(false);
        frost.transform.position = shipPos + new Vector3(1f, 0f, 0f);
        MGFreezingExplosion freeze = frost.AddComponent<MGFreezingExplosion>();
        freeze.disableOnExp = new GameObject[0];
        frost.SetActive(true);
        EngineHost.Step();
        Assert.Equal(heated, Temperature());
        freeze.Explode();
        Assert.Equal(heated - 20f, Temperature(), 3);
        EngineHost.StepSeconds(1f);
        Assert.InRange(Temperature(), heated - 31f, heated - 28f);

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
        LevelScene.Register();
        LevelScene.Load(1);
        EngineHost.Step();
        GameObject skins = Child("Skins", Player.Instance.transform);
        skins.SetActive(false);
        MGShipSkinController controller = skins.AddComponent<MGShipSkinController>();
        controller.shipIndex = 1;
        controller.relink_AttachExistance = new GameObject[0];
        controller.relink_LaserContainers = new MGArrayGameObject[0];
        controller.evolveAnims = new Animator[0];
        controller.skins = new[] { Skin("Skin0", skins.transform), Skin("Skin1", skins.transform) };
        skins.SetActive(true);
        EngineHost.Step();
        Assert.True(controller.skins[0].gameObject.activeSelf);
        Assert.False(controller.skins[1].gameObject.activeSelf);

        controller.ChangeSkin(1);
        EngineHost.Step();
        Assert.False(controller.skins[0].gameObject.activeSelf);
        Assert.True(controller.skins[1].gameObject.activeSelf);
        SpriteGlow.SpriteGlowEffect glow = controller.skins[1].spriteGlowGroup.spriteGlows[0];
        controller.skins[1].spriteGlowGroup.TweenBrightnessMult(0.5f, 1f, 0f);
        Assert.Equal(0f, glow.GlowBrightness);
        EngineHost.StepSeconds(0.25f);
        Assert.InRange(glow.GlowBrightness, 0.5f, 1.5f);
        EngineHost.StepSeconds(0.3f);
        Assert.Equal(2f, glow.GlowBrightness);

        Vector3 shipPos = Player.Instance.transform.position;
        PopupJobsTests.HitShip();
        Assert.Equal(GameManager.State.GameOver, GameManager.state);
        GameObject thrown = GameObject.Find("DeadPiece(Clone)");
        Assert.NotNull(thrown);
        Assert.True(thrown.activeInHierarchy);
        Assert.Null(thrown.transform.parent);
        EngineHost.StepSeconds(0.5f);
        Assert.True(Vector3.Distance(shipPos, thrown.transform.position) > 0.5f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TimeBodyRewindsTheRecordedFlight()
    {
        EngineHost.Reset();
        GameObject piece = new GameObject("Piece");
        MGTimeBody body = piece.AddComponent<MGTimeBody>();
        body.StartRecording();
        Assert.True(MGTimeBody.isPlayingRewind);
        for (int i = 1; i <= 20; i++)
        {
            piece.transform.position = new Vector3(0f, i * 0.1f, 0f);
            piece.transform.rotation = Quaternion.Euler(0f, 0f, i * 9f);
            EngineHost.Step();
        }

        body.PlayBackward(true);
        EngineHost.Step(5);
        Assert.InRange(piece.transform.position.y, 1.2f, 1.8f);
        Assert.True(MGTimeBody.isPlayingRewind);
        EngineHost.Step(20);
        Assert.Equal(Vector3.zero, piece.transform.position);
        Assert.Equal(Quaternion.identity, piece.transform.rotation);
        Assert.False(MGTimeBody.isPlayingRewind);

        body.PlayForward(true);
        EngineHost.Step(25);
        Assert.Equal(2f, piece.transform.position.y, 3);
        Assert.Empty(EngineHost.Exceptions);
    }
}
