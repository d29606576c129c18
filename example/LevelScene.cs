// The host's part of the "Level" scene: what Unity would load from the scene file and the prefabs, built in code from the game's own classes with their inspector values.
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the Level scene and the level and wave prefabs in code. Register must run before Load, so
/// that Build is known under the scene name "Level" and every "Level{n}" and wave resource exists
/// when the scene starts.
/// </summary>
public static class LevelScene
{
    // The wave prefabs of each level, "Level{n}-{w}" in order: a SpawnRock wave when marked "rock", else SpawnEnemy; the name is also their nameData.
    public static readonly Dictionary<int, string[]> Waves = new Dictionary<int, string[]>
    {
        { 1, new[] { "Level1-1", "rock:Level1-2", "Level1-3" } },
        { 2, new[] { "Level2-1" } },
    };

    /// <summary>
    /// Placeholder sprite that every sprite slot shares. Build sets it first, so that BuildPool,
    /// BuildShip, Enemyish and Sprites, which all read it, never see null.
    /// </summary>
    static Sprite blank;

    public static void Register()
    {
        // Build is registered under the same name that Load passes to SceneManager.LoadScene.
        EngineHost.RegisterScene("Level", Build);
        foreach (KeyValuePair<int, string[]> level in Waves)
        {
            // Each level prefab learns its wave count from the table, so level 1 gets waveLength 3
            // and level 2 gets 1.
            EngineHost.RegisterResource("Level" + level.Key, LevelPrefab(level.Key, level.Value.Length));
            foreach (string wave in level.Value)
            {
                // The resource name drops the marker, but WavePrefab gets the full string so it
                // can still choose SpawnRock. "rock:Level1-2" is registered as "Level1-2".
                EngineHost.RegisterResource(wave.Replace("rock:", ""), WavePrefab(wave));
            }
        }
    }

    // What the level select does before it loads the scene.
    public static void Load(int level)
    {
        // The level is kept in a static field, so it outlives the scene load that creates the
        // GameManager component.
        GameManager.levelScene = level;
        SceneManager.LoadScene("Level");
    }

    // From the half second on, a finger held on the screen sweeps left and right, so the ship crosses every column while it fires.
    public static void Sweep(int frame)
    {
        if (frame >= 30)
        {
            // The angle is the simulated time since frame 30 times π/2, so one full swing takes
            // four simulated seconds: x starts at 540, reaches 990 after 1 s and 90 after 3 s.
            float x = 540f + 450f * Mathf.Sin((frame - 30) * EngineHost.FrameTime * Mathf.PI / 2f);
            // The finger keeps id 0 and the height 400, so it reads as one held touch that begins
            // once at frame 30 and only moves afterwards.
            EngineHost.SetTouches(new Touch { fingerId = 0, position = new Vector2(x, 400f), phase = frame == 30 ? TouchPhase.Began : TouchPhase.Moved });
        }
    }

    public static void Build()
    {
        // A 4×4 texture with a centred pivot, shared by every sprite slot the scene fills.
        blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

        GameObject cam = Obj("Main Camera", null);
        // The tag lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        Camera camera = cam.AddComponent<Camera>();
        camera.orthographic = true;
        // A half height of 6.4 units makes the view span y from -6.4 to 6.4. The floor at -8 and
        // the rock spawn at 7.5 lie just outside it.
        camera.orthographicSize = 6.4f;
        cam.AddComponent<Camera189>().cameraGameplay = camera;
        cam.AddComponent<CameraFollow>();

        GameObject sound = Obj("SoundManager", null);
        SoundManager sm = sound.AddComponent<SoundManager>();
        sm.fxSource = Obj("Fx", sound.transform).AddComponent<AudioSource>();
        sm.musicSource = Obj("Music", sound.transform).AddComponent<AudioSource>();
        sm.uiSource = Obj("UI", sound.transform).AddComponent<AudioSource>();
        // Each clip list keeps the order given here. The clips come from Clips and carry only a
        // name and a length.
        sm.listMusic = Clips("Play 1", "Play 2", "Play 3", "Play 4");
        sm.listSoundFx = Clips("Enemy_Die", "Stone_Explose", "Grenade_explosion", "smb_coin", "Bomb+1");
        sm.listSoundUI = Clips("ClickButtonMachine");

        Obj("ItemManager", null).AddComponent<ItemManager>();
        Obj("WaitScene", null).AddComponent<WaitScene>();
        BuildPool();
        // The ship is built before the GameManager, because gm.player has to reference it.
        GameObject ship = BuildShip();

        // The floor under the screen, where enemy bullets end.
        GameObject floor = Obj("Flore", null);
        floor.tag = "flore";
        // The trigger, 20 units wide and 1 high, sits below the bottom edge of the view. The
        // kinematic body keeps it in place without gravity.
        floor.transform.position = new Vector3(0, -8f, 0);
        BoxCollider2D floorCol = floor.AddComponent<BoxCollider2D>();
        floorCol.size = new Vector2(20f, 1f);
        floorCol.isTrigger = true;
        floor.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

        GameObject ui = Obj("Canvas", null);
        Score score = Obj("Score", ui.transform).AddComponent<Score>();
        // Each HUD controller gets, on its own object, the Text component it writes to.
        // LevelChontroller gets a TextMesh instead.
        score.txtScore = score.gameObject.AddComponent<Text>();
        TimeController time = Obj("Time", ui.transform).AddComponent<TimeController>();
        time.txtTime = time.gameObject.AddComponent<Text>();
        time.mesh = Obj("TimeValue", time.transform).AddComponent<Text>();
        PowerController power = Obj("Power", ui.transform).AddComponent<PowerController>();
        power.txtPower = power.gameObject.AddComponent<Text>();
        GroupLife life = Obj("GroupLife", ui.transform).AddComponent<GroupLife>();
        life.txtLife = life.gameObject.AddComponent<Text>();
        LevelChontroller levelText = Obj("LevelText", ui.transform).AddComponent<LevelChontroller>();
        levelText.txtMesh = levelText.gameObject.AddComponent<TextMesh>();
        DropCrystalView crystal = Obj("DropCrystalView", ui.transform).AddComponent<DropCrystalView>();
        crystal.anim = crystal.gameObject.AddComponent<Animator>();

        GameObject gmObj = Obj("GameManager", null);
        GameManager gm = gmObj.AddComponent<GameManager>();
        gm.isCampaign = true;
        gm.groupLife = life;
        gm.timeController = time;
        gm.player = ship;
        // The special-mode effect starts inactive under the GameManager object.
        gm.fxSpecialMode = Obj("FxSpecialMode", gmObj.transform, false);

        // Every popup is built inactive by Popup. Program treats an active victory or defeat popup
        // as the end of the run.
        UIVictoryManager victory = Popup("VictoryPopup", ui.transform).AddComponent<UIVictoryManager>();
        victory.GroupEndLevelButton = Obj("GroupEndLevelButton", victory.transform, false);
        victory.GroupRemainLevelButton = Obj("GroupRemainLevelButton", victory.transform);
        victory.txtGold = Obj("Gold", victory.transform).AddComponent<Text>();
        gm.VictoryPopup = victory.gameObject;
        gm.DefeatPopup = Popup("DefeatPopup", ui.transform);
        gm.DefeatPopup.AddComponent<UIDefeatManager>();
        gm.QuitGamePopup = Popup("QuitGamePopup", ui.transform);
        gm.QuitGamePopup.AddComponent<UIQuitGameManager>();
        gm.PauseGamePopup = Popup("PauseGamePopup", ui.transform);
        UIPause pause = gm.PauseGamePopup.AddComponent<UIPause>();
        pause.ConfigPanel = Obj("ConfigPanel", pause.transform);
        // The config panel gets four rows, each holding an InputField whose textComponent is a
        // Text child.
        for (int i = 0; i < 4; i++)
        {
            InputField input = Obj("Input" + i, Obj("Row" + i, pause.ConfigPanel.transform).transform).AddComponent<InputField>();
            input.textComponent = Obj("Text", input.transform).AddComponent<Text>();
        }
        pause.btnResume = Button("Resume", pause.transform);
        pause.btnMenu = Button("Menu", pause.transform);
        pause.btnSound = Button("Sound", pause.transform);
        pause.btnMusic = Button("Music", pause.transform);
        // Both sound states show the placeholder sprite.
        pause.sprEnable = blank;
        pause.sprDisable = blank;
        BuildHud();
    }

    // The HUD canvas: temperature and goo gauges, screen tint, dialog, the expert-item slots, and the shield and bomb buttons with their docked anchors (bottom left).
    static void BuildHud()
    {
        // Play with the HUD starts the expert item manager (a Resources prefab): unless one is registered, an empty database with nothing equipped.
        if (Resources.Load<GameObject>("ExtraObjects/ExpertItemManager") == null)
        {
            // The manager prefab is registered only when nothing answers at that path, so a prefab
            // registered earlier is kept.
            EngineHost.RegisterResource("ExtraObjects/ExpertItemManager", Prefab("ExpertItemManager", typeof(MGExpertItemManager)));
        }
        // The canvas is created inactive and turned on only at the end. Unity runs Awake and
        // OnEnable of components added to an inactive object when it is activated, so MGCanvasHUD
        // sees every field already assigned.
        Transform canvas = Obj("CanvasHUD", null, false).transform;
        MGCanvasHUD hud = canvas.gameObject.AddComponent<MGCanvasHUD>();
        hud.tStage = Obj("Stage", canvas).transform;
        hud.expertItemContainer = Obj("ExpertItems", canvas).transform;
        // The slot template is made through EngineHost.CreatePrefab rather than Obj. It gets a
        // label, an icon and two progress bars, one for duration and one for cooldown.
        hud.expertItemPrefab = Prefab("ExpertItemSlot");
        ExpertItemHUDSlot slot = hud.expertItemPrefab.AddComponent<ExpertItemHUDSlot>();
        slot.txtLabel = Prefab("Label", slot.transform, true).AddComponent<Text>();
        slot.icon = Prefab("Icon", slot.transform, true).AddComponent<Image>();
        slot.prog = Bar("Duration", slot.transform);
        slot.progCooldown = Bar("Cooldown", slot.transform);
        hud.cgTimeFuelBG = Obj("TimeFuelBG", canvas).AddComponent<CanvasGroup>();
        hud.animDialog = Obj("Dialog", canvas).AddComponent<Animator>();
        hud.cgGoo = Obj("Goo", canvas).AddComponent<CanvasGroup>();
        // The goo gauge starts fully transparent.
        hud.cgGoo.alpha = 0f;
        hud.imgGoo = Obj("GooFill", hud.cgGoo.transform).AddComponent<Image>();
        hud.gooShakeHint = Obj("GooShakeHint", hud.cgGoo.transform, false);
        hud.cgTemperature = Obj("Temperature", canvas).AddComponent<CanvasGroup>();
        hud.txtTemperature = hud.cgTemperature.gameObject.AddComponent<Text>();
        hud.imgTemperatureFill = Obj("Fill", hud.cgTemperature.transform).AddComponent<Image>();
        hud.imgTemperatureFillEnd = Obj("FillEnd", hud.cgTemperature.transform).AddComponent<Image>();
        hud.imgMarkBurned = Obj("MarkBurned", hud.cgTemperature.transform).AddComponent<Image>();
        hud.imgMarkChilled = Obj("MarkChilled", hud.cgTemperature.transform).AddComponent<Image>();
        hud.imgScreenColor = Obj("ScreenColor", canvas).AddComponent<Image>();
        // The tints are RGBA: burned is orange at 30 percent alpha, chilled blue at 20, frozen
        // pale blue at 40.
        hud.screenColorBurned = new Color(1f, 0.3f, 0f, 0.3f);
        hud.screenColorChilled = new Color(0f, 0.6f, 1f, 0.2f);
        hud.screenColorFrozen = new Color(0.6f, 0.9f, 1f, 0.4f);
        hud.bombAnchor = Obj("BombAnchor", canvas).transform;
        // The anchors are world positions 0.8 apart on x at y -5.5, inside the bottom edge at
        // -6.4.
        hud.bombAnchor.position = new Vector3(-2.9f, -5.5f, 0f);
        hud.shieldAnchor = Obj("ShieldAnchor", canvas).transform;
        hud.shieldAnchor.position = new Vector3(-2.1f, -5.5f, 0f);
        hud.buttonBomb = Button("Bomb", canvas);
        hud.buttonShield = Button("Shield", canvas);
        canvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the player ship at y -4.5 with ten ship-type children, the items holder and its
    /// effects, and returns it for the GameManager.
    /// </summary>
    static GameObject BuildShip()
    {
        GameObject ship = Obj("Player", null);
        ship.tag = "Player";
        ship.transform.position = new Vector3(0, -4.5f, 0);
        ship.AddComponent<CircleCollider2D>().radius = 0.4f;
        ship.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        ship.AddComponent<AudioSource>();
        PlayerController ctrl = ship.AddComponent<PlayerController>();
        Player player = ship.AddComponent<Player>();
        // The ship's casts look only on the Enemy layer, the layer Enemyish gives to enemies and
        // rocks.
        ctrl.maskCheck = LayerMask.GetMask("Enemy");
        // Ten empty clip slots.
        ctrl.clip = new AudioClip[10];
        ctrl.sheildCollider = Obj("ShieldBomb", ship.transform).AddComponent<CircleCollider2D>();
        // The bomb shield collider starts disabled.
        ctrl.sheildCollider.enabled = false;
        player.playerType = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Only Ship1 (i equals 0) starts active. The other nine are built inactive.
            player.playerType[i] = Obj("Ship" + (i + 1), ship.transform, i == 0);
            player.playerType[i].AddComponent<SpriteRenderer>().sprite = blank;
        }
        // Holds no mini ships.
        player.miniShip = new GameObject[0];
        player.safeZone = Obj("SafeZone", ship.transform, false);
        player.safeSpaceShip8 = Obj("SafeSpaceShip8", ship.transform, false);
        player.explo = Prefab("Explode", typeof(EffectRelease));
        player.exTakeBonus = Prefab("TakeBonus", typeof(EffectRelease));

        ItemInGamePlay items = Obj("Items", ship.transform).AddComponent<ItemInGamePlay>();
        items.objBoom = Obj("Boom", items.transform, false);
        items.objInvisiable = Obj("Invisible", items.transform, false);
        items.objShied = Obj("Shield", items.transform, false);
        // The shield countdown writes to a TextMesh on the same shield object.
        items.objShied.AddComponent<DownTimeShield>().mesh = items.objShied.AddComponent<TextMesh>();
        return ship;
    }

    /// <summary>
    /// Fills one SpawnPool with enemy, rock, bullet, enemy bullet, bonus and effect prefabs.
    /// "EBull", "Bonus" and "EffDie" are the names Enemy spawns by when it fires, drops and dies.
    /// </summary>
    static void BuildPool()
    {
        SpawnPool pool = Obj("Pool", null).AddComponent<SpawnPool>();

        GameObject enemy = Prefab("EnemyNew", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Enemy), typeof(EnemyFly));
        // The enemy's trigger circle gets radius 0.45.
        Enemyish(enemy, 0.45f);

        GameObject rock = Prefab("Rock", typeof(SpriteRenderer));
        // The rock has no CircleCollider2D yet, so Enemyish skips the radius and 0 is never used.
        Enemyish(rock, 0f);
        Stone stone = rock.AddComponent<Stone>();
        stone.sprites = Sprites(6);
        stone.bCol2D = new Collider2D[3];
        stone.effectSub = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            CircleCollider2D col = rock.AddComponent<CircleCollider2D>();
            // The three hit circles grow with the index, to radii 0.4, 0.5 and 0.6. They are
            // triggers and start disabled, with one inactive effect child each.
            col.radius = 0.4f + 0.1f * i;
            col.isTrigger = true;
            col.enabled = false;
            stone.bCol2D[i] = col;
            stone.effectSub[i] = Prefab("Effect" + i, rock.transform, false);
        }
        stone.effect = Prefab("Smoke", rock.transform, true);

        GameObject bull = Prefab("BullPlayer", typeof(SpriteRenderer));
        // "bull" is the tag Enemy.OnTriggerEnter2D checks for player bullets.
        bull.tag = "bull";
        // Zero gravity keeps the bullet from falling.
        bull.AddComponent<Rigidbody2D>().gravityScale = 0f;
        BulletController bc = bull.AddComponent<BulletController>();
        bc.imageBull = Sprites(72);
        bc.imageBullMini = Sprites(10);
        bc.maskCheck = LayerMask.GetMask("Enemy");
        // Fifteen trigger circles of radius 0.12, all disabled, are stored in coll in the order
        // they are added.
        bc.coll = new Collider2D[15];
        for (int i = 0; i < bc.coll.Length; i++)
        {
            CircleCollider2D col = bull.AddComponent<CircleCollider2D>();
            col.radius = 0.12f;
            col.isTrigger = true;
            col.enabled = false;
            bc.coll[i] = col;
        }
        bc.fxSkill10 = Prefab("FxSkill10", bull.transform, false);

        GameObject ebull = Prefab("EBull", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(EBull));
        ebull.tag = "Ebull";
        // Enemy bullets get their own layer and the "Ebull" tag, with a trigger circle of radius
        // 0.15.
        ebull.layer = LayerMask.NameToLayer("EnemyBullet");
        ebull.GetComponent<CircleCollider2D>().radius = 0.15f;
        ebull.GetComponent<CircleCollider2D>().isTrigger = true;
        ebull.GetComponent<EBull>().sprites = Sprites(3);

        GameObject bonus = Prefab("Bonus", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(BonusController));
        bonus.GetComponent<CircleCollider2D>().radius = 0.4f;
        bonus.GetComponent<CircleCollider2D>().isTrigger = true;
        bonus.GetComponent<BonusController>().sprites = Sprites(12);
        // The bonus falls at speed 2 and has 12 sprite slots.
        bonus.GetComponent<BonusController>().speed = 2f;

        foreach (GameObject prefab in new[] { enemy, rock, bull, ebull, bonus })
        {
            // Each prefab gets its own PrefabPool in the shared pool.
            pool.CreatePrefabPool(new PrefabPool(prefab.transform));
        }
        foreach (string effect in new[] { "ExStone", "EffHitBull8", "EffBossHit", "Explosion" })
        {
            // Each of the four effects is a prefab carrying EffectRelease.
            pool.CreatePrefabPool(new PrefabPool(Prefab(effect, typeof(EffectRelease)).transform));
        }
        // The death explosion counts itself among the impact effects; the shield disruption effect is loaded by path.
        GameObject effDie = Prefab("EffDie", typeof(EffectRelease), typeof(MGImpactEffect));
        effDie.GetComponent<MGImpactEffect>().iType = ImpactType.DeadExplosion;
        pool.CreatePrefabPool(new PrefabPool(effDie.transform));
        // This effect goes in the resource table under a path, not into the pool.
        EngineHost.RegisterResource("MG/FxEnemyShieldDisrupt", Prefab("FxEnemyShieldDisrupt", typeof(ParticleSystem)));
    }

    // Enemies and rocks: tagged "Ebull" on layer "Enemy", so they hurt the ship and the ship's casts find them.
    public static void Enemyish(GameObject go, float radius)
    {
        go.tag = "Ebull";
        go.layer = LayerMask.NameToLayer("Enemy");
        go.GetComponent<SpriteRenderer>().sprite = blank;
        // The collider is optional: rocks arrive here before they have one, so only enemies get
        // the radius.
        CircleCollider2D col = go.GetComponent<CircleCollider2D>();
        if (col != null)
        {
            col.radius = radius;
            col.isTrigger = true;
        }
    }

    /// <summary>
    /// Builds the "Level{n}" prefab: a LevelManager holding the level number and wave count, an
    /// inactive TitleWave TextMesh and an active Round TextMesh child.
    /// </summary>
    public static GameObject LevelPrefab(int level, int waves)
    {
        GameObject go = Prefab("Level" + level);
        LevelManager lm = go.AddComponent<LevelManager>();
        lm.level = level;
        lm.waveLength = waves;
        GameObject title = Prefab("TitleWave", go.transform, false);
        title.AddComponent<TextMesh>();
        Prefab("Round", title.transform, true).AddComponent<TextMesh>();
        return go;
    }

    /// <summary>
    /// A marked wave gets SpawnRock, which starts at y 7.5, above the top of the view at 6.4. Any
    /// other wave gets SpawnEnemy. Either way nameData is the unmarked name.
    /// </summary>
    public static GameObject WavePrefab(string wave)
    {
        string name = wave.Replace("rock:", "");
        GameObject go = Prefab(name);
        if (wave.StartsWith("rock:"))
        {
            SpawnRock spawn = go.AddComponent<SpawnRock>();
            spawn.nameData = name;
            spawn.posSpawn = new Vector3(0, 7.5f, 0);
        }
        else
        {
            go.AddComponent<SpawnEnemy>().nameData = name;
        }
        return go;
    }

    /// <summary>
    /// A null parent leaves the object at the scene root. Passing false to SetParent keeps its
    /// local values unchanged.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static MGProgressBar Bar(string name, Transform parent)
    {
        // A progress bar is a prefab object with an Image child named Fill as its imgFill.
        MGProgressBar bar = Prefab(name, parent, true).AddComponent<MGProgressBar>();
        bar.imgFill = Prefab("Fill", bar.transform, true).AddComponent<Image>();
        return bar;
    }

    static GameObject Popup(string name, Transform parent)
    {
        // Popups always start hidden.
        return Obj(name, parent, false);
    }

    static Button Button(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        // The Image gives the button something to draw.
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// Creates the object through EngineHost.CreatePrefab and adds the given components in order.
    /// With none given it is bare.
    /// </summary>
    static GameObject Prefab(string name, params System.Type[] components)
    {
        GameObject go = EngineHost.CreatePrefab(name);
        foreach (System.Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    static GameObject Prefab(string name, Transform parent, bool active)
    {
        // Like Obj, but the object comes from EngineHost.CreatePrefab.
        GameObject go = EngineHost.CreatePrefab(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static Sprite[] Sprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            // Every slot holds the same placeholder, so Build must have set it already.
            sprites[i] = blank;
        }
        return sprites;
    }

    static List<AudioClip> Clips(params string[] names)
    {
        List<AudioClip> clips = new List<AudioClip>();
        foreach (string name in names)
        {
            // Each clip has 4410 mono samples at 44100 Hz, a tenth of a second, and is not
            // streamed.
            clips.Add(AudioClip.Create(name, 4410, 1, 44100, false));
        }
        return clips;
    }
}
