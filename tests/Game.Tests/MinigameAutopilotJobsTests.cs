/*
 * Exercises the Whack-them-all minigame and the autopilot through the engine host. A builder
 * assembles a Whack-them-all game under the boss body from in-memory prefabs. Each test enables
 * that game through the boss's clip handler and drives it frame by frame, sweeping the player's
 * ship along its row or dragging it with a touch. The autopilot test loads a normal level and adds
 * the AI component. It then drops a bullet down the ship's column and checks that the ship stays
 * clear of it and aims at an enemy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 31 (Whack-them-all) and 36 (autopilot).
public class MinigameAutopilotJobsTests
{
    /// <summary>
    /// Passing false to SetParent keeps the new object's zero local position, so the particle
    /// system sits at its parent's origin.
    /// </summary>
    static ParticleSystem Ps(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<ParticleSystem>();
    }

    // Whack-them-all under the boss body, its items all gold, its one layout two holes on the ship's row.
    static MGWhackThemAll WhackThemAll(Transform body, MGWTA_HoleItemData gold)
    {
        // The item child carries the trigger circle (radius 0.4) and the item component; the hole
        // component goes on the prefab root.
        GameObject holePrefab = EngineHost.CreatePrefab("Hole");
        GameObject itemObj = BossJobsTests.Child("Item", holePrefab.transform);
        CircleCollider2D itemCol = itemObj.AddComponent<CircleCollider2D>();
        itemCol.radius = 0.4f;
        itemCol.isTrigger = true;
        MGWTA_HoleItem itemTemplate = itemObj.AddComponent<MGWTA_HoleItem>();
        itemTemplate.itemImage = itemObj.AddComponent<Image>();
        MGWTA_Hole holeTemplate = holePrefab.AddComponent<MGWTA_Hole>();
        holeTemplate.holeItem = itemTemplate;
        holeTemplate.psOpen = Ps("Open", holePrefab.transform);
        holeTemplate.psClose = Ps("Close", holePrefab.transform);
        // Hole and item reference each other, so this back-link is set only after both components
        // exist.
        itemTemplate.hole = holeTemplate;

        // The coin and float-up text prefabs are the objects the scoring test later finds with
        // FindObjectsOfType; the coin needs its Rigidbody2D wired in as rig.
        GameObject coinPrefab = EngineHost.CreatePrefab("HomingCoin");
        MGHomingCoin coinTemplate = coinPrefab.AddComponent<MGHomingCoin>();
        coinTemplate.rig = coinPrefab.AddComponent<Rigidbody2D>();
        GameObject textPrefab = EngineHost.CreatePrefab("FloatUpText");
        textPrefab.AddComponent<MGFloatUpText>().text = textPrefab.AddComponent<Text>();

        GameObject gameObj = BossJobsTests.Child("WhackThemAll", body, false);
        MGWhackThemAll game = gameObj.AddComponent<MGWhackThemAll>();
        game.uiContainer = BossJobsTests.Child("UI", gameObj.transform).transform;
        game.floatUpTextPrefab = textPrefab.transform;
        game.homingCoinPrefab = coinPrefab.transform;
        // The coin target hangs off the boss body's parent at (0, 5), well above the ship's row,
        // giving the coins a separate point to fly to.
        game.homingCoinTarget = BossJobsTests.Child("CoinTarget", body.parent).transform;
        game.homingCoinTarget.position = new Vector3(0f, 5f, 0f);
        game.progComboDecay = BossJobsTests.Child("ComboBar", gameObj.transform).AddComponent<MGProgressBar>();
        game.progComboDecay.useScale = true;
        game.progComboDecay.imgFill = game.progComboDecay.gameObject.AddComponent<Image>();
        // The holes get the same parent as the spawn spots and the coin target.
        game.holeContainer = BossJobsTests.Child("Holes", body.parent).transform;
        game.psTakeItem = Ps("TakeItem", gameObj.transform);
        game.psCancelCombo = Ps("CancelCombo", gameObj.transform);
        game.psWarnEnemy = Ps("WarnEnemy", gameObj.transform);
        game.txtScore = BossJobsTests.Child("Score", gameObj.transform).AddComponent<Text>();
        game.txtCombo = BossJobsTests.Child("Combo", gameObj.transform).AddComponent<Text>();
        // itemData holds only the gold entry, so every item shown is gold, which the Assert.Same
        // against itemData[0] relies on.
        game.itemData = new[] { gold };
        game.prefabHole = holePrefab;
        // The list starts empty; the first test expects the game to fill it with one hole per
        // spot, a count of 2.
        game.holes = new List<MGWTA_Hole>();
        // The holes sit on the ship's row, either side of the middle.
        Transform spotA = BossJobsTests.Child("SpotA", body.parent).transform;
        spotA.position = new Vector3(-2f, -4.5f, 0f);
        Transform spotB = BossJobsTests.Child("SpotB", body.parent).transform;
        spotB.position = new Vector3(2f, -4.5f, 0f);
        // This is the only layout, so every open draws from these two spots; the smaller-layout
        // test trims it to spot A.
        game.spawnSets = new[] { new MGTransformGroup { trans = new[] { spotA, spotB } } };
        return game;
    }

    [Fact]
    public void WhackThemAllHoleItemTouchedByTheShipScoresCombosAndSendsCoins()
    {
        // A score of 5 is read back three ways: as the game's score, as "5" in the score text and
        // as "+5" in the float-up text.
        MGWTA_HoleItemData gold = new MGWTA_HoleItemData { type = MGWTA_ItemType.gold, score = 5 };
        // BossStage resets the host, builds the boss with this game under its body and returns the
        // live clip handler; OnEnableObject then switches the game on by name.
        MGAnimEvent clips = MinigameJobsTests.BossStage(body => WhackThemAll(body, gold));
        MGWhackThemAll game = clips.transform.Find("WhackThemAll").GetComponent<MGWhackThemAll>();
        clips.OnEnableObject("WhackThemAll");
        Assert.True(game.isGameStarted);
        Assert.Equal(2, game.holes.Count);
        // After just over a second, holes[1] stands at spot B, and at least one hole is open with
        // a gold base-type item showing.
        EngineHost.StepSeconds(1.1f);
        Assert.Equal(new Vector3(2f, -4.5f, 0f), game.holes[1].transform.position);
        Assert.NotEmpty(game.openedHoles);
        MGWTA_Hole open = game.openedHoles[0];
        Assert.True(open.isOpen && open.holeItem.gameObject.activeSelf);
        Assert.Same(game.itemData[0], open.holeItem.holeItemData);
        Assert.Equal(MGWTA_HoleItem.HOLEITEM_BASETYPE, open.holeItem.type);

        // The ship sweeps along its row until it reaches an open item.
        PlayerController ship = PlayerController.Instance;
        // The budget is 600 steps, 10 s at 60 steps a second. The loop stops on the first frame
        // the score leaves zero, so the asserts below see exactly one take.
        for (int f = 0; f < 60 * 10 && game.score == 0; f++)
        {
            LevelScene.Sweep(f);
            EngineHost.Step();
        }
        Assert.Equal(5, game.score);
        Assert.Equal(1, game.combo);
        Assert.Equal("5", game.txtScore.text);
        Assert.Contains(game.holes, h => h.holeItem.isTaken && !h.isOpen);
        // Taking a gold item leaves the ship on bullet type 0 with its first player form still
        // active.
        Assert.Equal(0, ship.typeBull);
        Assert.True(Player.Instance.playerType[0].activeSelf);
        // The test expects two coins from the one take, both homing on the game's target, and one
        // "+5" text parented to the UI container.
        MGHomingCoin[] coins = Object.FindObjectsOfType<MGHomingCoin>();
        Assert.Equal(2, coins.Length);
        Assert.Same(game.homingCoinTarget, coins[0].target);
        MGFloatUpText text = Object.FindObjectOfType<MGFloatUpText>();
        Assert.Equal("+5", text.text.text);
        Assert.Same(game.uiContainer, text.transform.parent);

        // The finger lifts between the holes: the coins home in on the target and despawn, the text fades out, the combo times out.
        EngineHost.SetTouches();
        MinigameJobsTests.DragShip(0f);
        EngineHost.StepSeconds(4f);
        Assert.Empty(Object.FindObjectsOfType<MGHomingCoin>());
        Assert.False(text.gameObject.activeInHierarchy);
        Assert.Equal(0, game.combo);
        Assert.True(game.durMult < 1f);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void WhackThemAllOpensOnlyTheHolesOfASmallerLayout()
    {
        // Two extra holes are instantiated into the hole container before the scene loads, while
        // the layout keeps only spot A.
        MGAnimEvent clips = MinigameJobsTests.BossStage(body =>
        {
            MGWhackThemAll wta = WhackThemAll(body, new MGWTA_HoleItemData { type = MGWTA_ItemType.gold, score = 5 });
            // The scene already holds two holes; the layout has room for one.
            wta.holes.Add(Object.Instantiate(wta.prefabHole, wta.holeContainer).GetComponent<MGWTA_Hole>());
            wta.holes.Add(Object.Instantiate(wta.prefabHole, wta.holeContainer).GetComponent<MGWTA_Hole>());
            wta.spawnSets[0].trans = new[] { wta.spawnSets[0].trans[0] };
        });
        MGWhackThemAll game = clips.transform.Find("WhackThemAll").GetComponent<MGWhackThemAll>();
        clips.OnEnableObject("WhackThemAll");
        // Right after the game is enabled, the hole with no spot is expected to be switched off.
        Assert.False(game.holes[1].gameObject.activeSelf);
        int opened = 0;
        // Over 1200 steps (20 s), holes[1] must stay out of openedHoles on every frame, and
        // holes[0] must be open on at least one frame.
        for (int f = 0; f < 60 * 20; f++)
        {
            EngineHost.Step();
            opened += game.holes[0].isOpen ? 1 : 0;
            Assert.DoesNotContain(game.holes[1], game.openedHoles);
        }
        Assert.True(opened > 0);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AutopilotSteersTheShipOutOfAFallingBulletsPath()
    {
        EngineHost.Reset();
        // Seeding Random keeps the level's random choices the same from run to run.
        Random.InitState(5);
        LevelScene.Register();
        LevelScene.Load(1);
        EngineHost.Step(2);
        Assert.Equal(GameManager.State.Playing, GameManager.state);

        UbhObjectPool uop = UbhObjectPool.Instance;
        GameObject aiObj = new GameObject("Autopilot");
        // The object starts inactive so that sensorLayer is set before the component's Awake and
        // OnEnable run; Unity defers both until SetActive(true).
        aiObj.SetActive(false);
        MGPlayerAI ai = aiObj.AddComponent<MGPlayerAI>();
        // A single-bit mask that selects layer 10 only.
        ai.sensorLayer = 1 << 10;
        aiObj.SetActive(true);
        // After one second the AI is expected to have built 240 sensor children, with the ship
        // near x = 0 on its bottom row.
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
        // The bullet starts at y = 5 and falls at speed 14. It reaches the ship's row near y =
        // -5.2 after about 10.2 / 14 ≈ 0.73 s, roughly 44 steps. The 90 steps carry it well past
        // the ship, which the y < ship - 1 assert checks.
        bullet.transform.position = new Vector3(startX, 5f, 0f);
        bullet.AddComponent<CircleCollider2D>().radius = 0.15f;
        bullet.AddComponent<EBull>().speed = 14f;

        // closest keeps the smallest distance between the ship's and the bullet's centres over all
        // 90 steps.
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
        // Ten more steps let the AI pick a target. The aim line's first point must be the player's
        // position and its second must lie within 0.2 of some enemy collider's centre.
        EngineHost.Step(10);
        Assert.True(ai.lrAim.enabled);
        Assert.Equal(Player.Instance.transform.position, ai.lrAim.GetPosition(0));
        Assert.Contains(Object.FindObjectsOfType<Enemy>(), e => Vector3.Distance(e.GetComponentInChildren<Collider2D>().bounds.center, ai.lrAim.GetPosition(1)) < 0.2f);
        Assert.Empty(EngineHost.Exceptions);
    }
}
