using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 31 (Whack-them-all) and 36 (autopilot).
public class MinigameAutopilotJobsTests
{
    static ParticleSystem Ps(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<ParticleSystem>();
    }

    [Fact]
    public void WhackThemAllOpensHolesScoresCombosAndSendsCoins()
    {
        EngineHost.Reset();
        Random.InitState(3);
        new GameObject("Pool").AddComponent<SpawnPool>();

        GameObject holePrefab = EngineHost.CreatePrefab("Hole");
        GameObject itemObj = new GameObject("Item");
        itemObj.transform.SetParent(holePrefab.transform, false);
        ParticleSystem psOpen = Ps("Open", holePrefab.transform);
        ParticleSystem psClose = Ps("Close", holePrefab.transform);
        MGWTA_HoleItem itemTemplate = itemObj.AddComponent<MGWTA_HoleItem>();
        itemTemplate.itemImage = itemObj.AddComponent<Image>();
        MGWTA_Hole holeTemplate = holePrefab.AddComponent<MGWTA_Hole>();
        holeTemplate.holeItem = itemTemplate;
        holeTemplate.psOpen = psOpen;
        holeTemplate.psClose = psClose;
        itemTemplate.hole = holeTemplate;

        GameObject coinPrefab = EngineHost.CreatePrefab("HomingCoin");
        MGHomingCoin coinTemplate = coinPrefab.AddComponent<MGHomingCoin>();
        coinTemplate.rig = coinPrefab.AddComponent<Rigidbody2D>();
        GameObject textPrefab = EngineHost.CreatePrefab("FloatUpText");
        textPrefab.AddComponent<MGFloatUpText>().text = textPrefab.AddComponent<Text>();

        GameObject gameObj = new GameObject("WhackThemAll");
        gameObj.SetActive(false);
        MGWhackThemAll game = gameObj.AddComponent<MGWhackThemAll>();
        game.uiContainer = new GameObject("UI").transform;
        game.floatUpTextPrefab = textPrefab.transform;
        game.homingCoinPrefab = coinPrefab.transform;
        game.homingCoinTarget = new GameObject("CoinTarget").transform;
        game.homingCoinTarget.position = new Vector3(0f, 5f, 0f);
        game.progComboDecay = new GameObject("ComboBar").AddComponent<MGProgressBar>();
        game.progComboDecay.useScale = true;
        game.progComboDecay.imgFill = game.progComboDecay.gameObject.AddComponent<Image>();
        game.holeContainer = new GameObject("Holes").transform;
        game.psTakeItem = Ps("TakeItem", gameObj.transform);
        game.psCancelCombo = Ps("CancelCombo", gameObj.transform);
        game.psWarnEnemy = Ps("WarnEnemy", gameObj.transform);
        game.txtScore = new GameObject("Score").AddComponent<Text>();
        game.txtCombo = new GameObject("Combo").AddComponent<Text>();
        MGWTA_HoleItemData gold = new MGWTA_HoleItemData { type = MGWTA_ItemType.gold, score = 5 };
        game.itemData = new[] { gold };
        game.prefabHole = holePrefab;
        game.holes = new List<MGWTA_Hole>();
        Transform spotA = new GameObject("SpotA").transform;
        spotA.position = new Vector3(-1f, 0f, 0f);
        Transform spotB = new GameObject("SpotB").transform;
        spotB.position = new Vector3(1f, 0f, 0f);
        game.spawnSets = new[] { new MGTransformGroup { trans = new[] { spotA, spotB } } };
        gameObj.SetActive(true);

        Assert.True(game.isGameStarted);
        Assert.Equal(2, game.holes.Count);
        EngineHost.StepSeconds(1.1f);
        Assert.Equal(spotB.position, game.holes[1].transform.position);
        Assert.NotEmpty(game.openedHoles);
        MGWTA_Hole open = game.openedHoles[0];
        Assert.True(open.isOpen);
        Assert.True(open.holeItem.gameObject.activeSelf);
        Assert.Same(gold, open.holeItem.holeItemData);
        Assert.Equal(MGWTA_HoleItem.HOLEITEM_BASETYPE, open.holeItem.type);

        game.AddScore(gold.score, open.transform.position);
        Assert.Equal(5, game.score);
        Assert.Equal(1, game.combo);
        Assert.Equal("5", game.txtScore.text);
        MGHomingCoin[] coins = Object.FindObjectsOfType<MGHomingCoin>();
        Assert.Equal(2, coins.Length);
        Assert.Same(game.homingCoinTarget, coins[0].target);
        MGFloatUpText text = Object.FindObjectOfType<MGFloatUpText>();
        Assert.Equal("+5", text.text.text);
        Assert.Same(game.uiContainer, text.transform.parent);

        // Coins home in on the target and despawn, the text fades out, the combo times out.
        EngineHost.StepSeconds(4f);
        Assert.Empty(Object.FindObjectsOfType<MGHomingCoin>());
        Assert.False(text.gameObject.activeInHierarchy);
        Assert.Equal(0, game.combo);
        Assert.True(game.durMult < 1f);

        game.AddScore(-8, Vector3.zero);
        Assert.Equal(0, game.score);
        Assert.Equal("-8", Object.FindObjectOfType<MGFloatUpText>().text.text);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AutopilotSteersTheShipOutOfAFallingBulletsPath()
    {
        EngineHost.Reset();
        Random.InitState(5);
        LevelScene.Register();
        LevelScene.Load(1);
        EngineHost.Step(2);
        Assert.Equal(GameManager.State.Playing, GameManager.state);

        UbhObjectPool uop = UbhObjectPool.Instance;
        GameObject aiObj = new GameObject("Autopilot");
        aiObj.SetActive(false);
        MGPlayerAI ai = aiObj.AddComponent<MGPlayerAI>();
        ai.sensorLayer = 1 << 10;
        aiObj.SetActive(true);
        EngineHost.StepSeconds(1f);

        Transform ship = PlayerController.Instance.transform;
        Assert.Equal(240, aiObj.GetComponentsInChildren<MGPlayerAI_Sensor>().Length);
        Assert.InRange(ship.position.y, -5.6f, -4.9f);
        Assert.InRange(Mathf.Abs(ship.position.x), 0f, 0.5f);
        float startX = ship.position.x;

        // A bullet falls straight down the ship's column from the top of the screen.
        GameObject bullet = new GameObject("EBull");
        bullet.layer = LayerMask.NameToLayer("EnemyBullet");
        bullet.transform.SetParent(uop.transform, false);
        bullet.transform.position = new Vector3(startX, 5f, 0f);
        bullet.AddComponent<CircleCollider2D>().radius = 0.15f;
        bullet.AddComponent<EBull>().speed = 14f;

        float closest = float.MaxValue;
        for (int f = 0; f < 90; f++)
        {
            EngineHost.Step();
            closest = Mathf.Min(closest, Vector2.Distance(ship.position, bullet.transform.position));
        }
        Assert.True(bullet.transform.position.y < ship.position.y - 1f);
        // Ship (radius 0.4) and bullet (0.15) never touch: the sensors on the bullet's predicted path were left out.
        Assert.True(closest > 0.55f);

        // With the wave's enemies on screen, the aim line runs from the ship to one of them.
        Assert.NotEmpty(Object.FindObjectsOfType<Enemy>());
        EngineHost.Step(10);
        Assert.True(ai.lrAim.enabled);
        Assert.Equal(Player.Instance.transform.position, ai.lrAim.GetPosition(0));
        Assert.Contains(Object.FindObjectsOfType<Enemy>(), e => Vector3.Distance(e.GetComponentInChildren<Collider2D>().bounds.center, ai.lrAim.GetPosition(1)) < 0.2f);
        Assert.Empty(EngineHost.Exceptions);
    }
}
