// Build index 1, the game, built in code as Unity would load it: the managers, the river as data, the prefabs under
// an inactive holder (so they never run), blank placeholder art, and every screen with its buttons named for what
// they do, so that the device's `press` finds them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

public static partial class Scenes
{
    public static void BuildGame()
    {
        Fonts();
        var prefabs = Go("Prefabs");
        prefabs.SetActive(false);
        var holder = prefabs.transform;

        // The three managers made before the canvas (daily bonus, rate and missions) are kept in
        // locals so that their screen fields can be filled in at the end, once those screens
        // exist.
        var ads = Add<AdManager>(Go("AdManager"));
        // With the camera at z -10, it looks toward the z 0 plane where the river objects are
        // placed. An orthographic size of 8 shows 16 world units from the bottom of the view to
        // the top.
        var camera = Go("Main Camera", null, typeof(Camera), typeof(CameraController));
        camera.transform.position = new Vector3(0, 0, -10);
        camera.GetComponent<Camera>().orthographicSize = 8;
        var sound = Go("SoundController");
        // Makes one AudioSource child per AdditionalSoundEnum name, in the order Enum.GetNames
        // returns them. The siren source is the only one set to loop.
        Add<SoundController>(sound, ("additionalSounds", System.Enum.GetNames(typeof(AdditionalSoundEnum)).Select(name => Audio(name, sound.transform, false)).ToArray()),
            ("policeSound", Audio("Siren", sound.transform, true)));
        // Makes one effect entry for each EffectType value. Its ParticleSystem is built under the
        // prefab holder and named after the type.
        Add<EffectsHolder>(Go("EffectsHolder"), ("effects", System.Enum.GetValues(typeof(EffectType)).Cast<EffectType>()
            .Select(type => new EffectsHolder.Effect { Type = type, Prefab = Go(type.ToString(), holder, typeof(ParticleSystem), typeof(SpriteRenderer)).GetComponent<ParticleSystem>() }).ToArray()));
        // The tutorial hand starts hidden, and GameController receives it through the tutorialHand
        // pair below.
        var hand = Add<TutorialBarrelHandController>(Go("TutorialHand", null, typeof(SpriteRenderer)));
        hand.gameObject.SetActive(false);

        // Builds three barrel prefabs with health 1, 2 and 3 for Easy, Normal and Hard. Every
        // river section below gets this same array.
        var barrels = new[] { Barrel(holder, Difficulty.Easy, 1), Barrel(holder, Difficulty.Normal, 2), Barrel(holder, Difficulty.Hard, 3) };
        // The trail and barrel lists are ordered by rising StartPoints (0, 100, 300 and 0, 150,
        // 400). The barrel amounts widen from 1–2 to 1–3 to 2–4, and shield chances rise 30, 40,
        // 50 with difficulty.
        Add<GameController>(Go("GameController"),
            ("anchorSetting", new AnchorSetting { OneAnchorChange = 50, TwoAnchorsChange = 30, ThreeAnchorsChange = 20 }),
            ("trailsDifficulty", new List<TrailDifficultSetting> { Trails(0, Difficulty.Easy), Trails(100, Difficulty.Easy, Difficulty.Normal), Trails(300, Difficulty.Normal, Difficulty.Hard) }),
            ("barrelsDifficulty", new List<BarrelDifficultSetting> { Barrels(0, 1, 2, Difficulty.Easy), Barrels(150, 1, 3, Difficulty.Easy, Difficulty.Normal), Barrels(400, 2, 4, Difficulty.Normal, Difficulty.Hard) }),
            ("shieldsDifficulty", new List<ShieldSetting> { Shields(Difficulty.Easy, 30), Shields(Difficulty.Normal, 40), Shields(Difficulty.Hard, 50) }),
            ("demoPrefabs", new List<DemoTail> { Section<DemoTail>("DemoTail", holder, Difficulty.Easy, false, barrels) }),
            ("trailPrefabs", new List<Tail> { Section<Tail>("EasyTail", holder, Difficulty.Easy, false, barrels), Section<Tail>("NormalTail", holder, Difficulty.Normal, false, barrels), Section<Tail>("HardTail", holder, Difficulty.Hard, false, barrels) }),
            ("startTail", Section<Tail>("StartTail", holder, Difficulty.Easy, true, barrels)),
            ("playerPrefab", Player(holder)),
            ("policeBoat", PoliceBoat(holder)),
            ("tutorialHand", hand));
        // Five numbered coast boats plus the daily boat. Boat 4 is the one flagged for
        // advertising, and the last uses BoatManager.DAILY_BOAT_NUMBER.
        Add<BoatManager>(Go("BoatManager"), ("coastBoats", new[] { Boat(2), Boat(3), Boat(5), Boat(29), Boat(4, ad: true), Boat(BoatManager.DAILY_BOAT_NUMBER, daily: true) }));
        // Builds seven bonuses. Days 1 to 6 give 25 × day anchors, for example day 4 gives 100.
        // Day 7 gives the ship numbered DAILY_BOAT_NUMBER, the same boat marked daily in
        // BoatManager above.
        var daily = Add<DailyBonusManager>(Go("DailyBonusManager"), ("dailys", Enumerable.Range(1, 7).Select(day => day < 7
            ? new DailyBonus { number = day, bonusType = BonusType.Anchor, anchorAmount = 25 * day }
            : new DailyBonus { number = day, bonusType = BonusType.Ship, shipId = BoatManager.DAILY_BOAT_NUMBER }).ToArray()));
        Add<StatisticManager>(Go("StatisticManager"));
        var missions = Missions();
        var rate = Add<RateManager>(Go("RateManager"));
        Add<ButtonsManager>(Go("ButtonsManager"));
        Add<InputObrobator>(Go("InputObrobator"));
        // The mask covers only the "Barrel" layer, which is the layer Barrel() puts every barrel
        // prefab on.
        Add<MouseInputBarrels>(Go("MouseInputBarrels"), ("layerMask", (LayerMask)LayerMask.GetMask("Barrel")));

        // Coordinates given to Ui, Label and Button in this file sit in a 1080 by 1920 space, with
        // 540, 960 at its middle. Full-screen objects therefore use 540, 960, 1080, 1920.
        var canvas = Ui("Canvas", null, 540, 960, 1080, 1920).transform;
        Wheels(canvas);
        var panels = Ui("Panels", canvas, 540, 960, 1080, 1920).AddComponent<GuiMainController>();
        Add<UiMenuManager>(Go("UiMenuManager"), ("panelsForPhones", panels));
        // The three Screen calls run before LooseScreen, StoreScreen and GiftScreen fill them in.
        // Those fill-ins refer to one another, so every screen object has to exist first.
        var startPanel = StartPanel(panels);
        var game = GameScreen(panels.transform, holder);
        var results = Screen<GuiLooseScreen>("LooseScreen", panels.transform);
        var store = Screen<GuiStoreScreen>("StoreScreen", panels.transform);
        var gift = Screen<GuiGiftScreen>("GiftScreen", panels.transform);
        // ContinueScreen is built inside this call, so it is the only panel screen both made and
        // handed to GuiMainController in one step.
        Set(panels, ("startPanel", startPanel), ("gameScreen", game), ("continueScreen", ContinueScreen(panels)), ("looseScreen", results), ("storeScreen", store));
        LooseScreen(results, gift);
        StoreScreen(store, results, holder);
        GiftScreen(gift, results, store);
        // These screens hang directly under the canvas rather than under Panels, and are then
        // given to the managers created earlier.
        Set(daily, ("guiDailyBonusScreen", DailyBonusScreen(canvas, holder)));
        Set(rate, ("guiRateScreen", RateScreen(canvas)));
        Set(missions, ("missionSucceessPopup", MissionPopup(canvas)));
    }

    /// <summary>
    /// The params list becomes the difficulties allowed from that score on, so Trails(100, Easy,
    /// Normal) allows Easy and Normal.
    /// </summary>
    private static TrailDifficultSetting Trails(float startPoints, params Difficulty[] difficulties) =>
        new TrailDifficultSetting { StartPoints = startPoints, AvailableDifficulties = difficulties.ToList() };

    private static BarrelDifficultSetting Barrels(float startPoints, int min, int max, params Difficulty[] difficulties) =>
        new BarrelDifficultSetting { StartPoints = startPoints, MinAmount = min, MaxAmount = max, AvailableDifficulties = difficulties.ToList() };

    private static ShieldSetting Shields(Difficulty difficulty, int chance) => new ShieldSetting { TrailDifficulty = difficulty, Chance = chance };

    /// <summary>
    /// Gives each source a clip of 22050 samples, mono, at 44100 Hz, which is half a second long.
    /// No sample data is written into it.
    /// </summary>
    private static AudioSource Audio(string name, Transform parent, bool loop)
    {
        var source = Go(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        source.clip = AudioClip.Create(name, 22050, 1, 44100, false);
        source.loop = loop;
        return source;
    }

    /// <summary>
    /// Sprite names carry the boat number, so Boat(29) uses "Boat29", "Wheel29", "Shadow29" and
    /// "Bulk29".
    /// </summary>
    private static Boat Boat(int number, bool ad = false, bool daily = false) => new Boat
    {
        Number = number, ForAdvertizing = ad, ForDaily = daily,
        BoatSprite = Blank("Boat" + number), HandwheelSprite = Blank("Wheel" + number), ShadowSprite = Blank("Shadow" + number), BoatBulkSprite = Blank("Bulk" + number)
    };

    /// <summary>
    /// A positive size adds a square BoxCollider2D of that side. A size of 0 gives a bare sprite,
    /// and a null layer keeps the object's default layer.
    /// </summary>
    private static GameObject Sprite(string name, Transform parent, float x, float y, string layer = null, float size = 0)
    {
        var go = Go(name, parent, size > 0 ? new[] { typeof(SpriteRenderer), typeof(BoxCollider2D) } : new[] { typeof(SpriteRenderer) });
        go.transform.localPosition = new Vector3(x, y);
        go.GetComponent<SpriteRenderer>().sprite = Blank(name);
        if (layer != null)
            go.layer = LayerMask.NameToLayer(layer);
        if (size > 0)
            go.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
        return go;
    }

    /// <summary>
    /// The names come out as "EasyBarrel" and so on. Each barrel gets a 0.8 collider on the Barrel
    /// layer so that the mask given to MouseInputBarrels hits it.
    /// </summary>
    private static BarrelController Barrel(Transform holder, Difficulty difficulty, int health) =>
        Add<BarrelController>(Sprite(difficulty + "Barrel", holder, 0, 0, "Barrel", 0.8f), ("barrelDifficult", difficulty), ("amountOfHealth", health));

    /// <summary>
    /// A river section 20 units long from its origin (the start section also reaches 16 units below it, where the
    /// boat waits for the start, and is closed there by a bank): banks, a trigger naming it, barrel points, a shield,
    /// anchors, lilies, the police path from its bottom, so that the police start behind the boat, and the end point
    /// where the next section starts. Harder sections are narrower.
    /// </summary>
    private static T Section<T>(string name, Transform holder, Difficulty difficulty, bool start, BarrelController[] barrelPrefabs) where T : Tail
    {
        var section = Go(name, holder, typeof(BoxCollider2D));
        var t = section.transform;
        // For a start section, bottom is -16, so it spans -16 to 20. The half-width drops 0.25 per
        // step of the Difficulty value: a value of 0 gives 2.5 and a value of 2 gives 2.0.
        float bottom = start ? -16 : 0, halfWidth = 2.5f - 0.25f * (int)difficulty;
        section.layer = LayerMask.NameToLayer("Tail");
        var trigger = section.GetComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        // Height is 20 − bottom and the centre is at (20 + bottom) / 2. For example, an ordinary
        // section is 20 tall centred at 10 (spanning 0 to 20), and the start section is 36 tall
        // centred at 2 (spanning -16 to 20).
        trigger.size = new Vector2(2 * halfWidth, 20 - bottom);
        trigger.offset = new Vector2(0, (20 + bottom) / 2);
        foreach (var side in new[] { -1, 1 })
        {
            // Each bank is 2 wide and centred at ±(halfWidth + 1), so its inner edge lies exactly
            // on the trigger's edge. For example, with half-width 2.5 a bank spans 2.5 to 4.5.
            var bank = Sprite(side < 0 ? "LeftCoast" : "RightCoast", t, side * (halfWidth + 1), (20 + bottom) / 2, "Coast");
            bank.AddComponent<BoxCollider2D>().size = new Vector2(2, 20 - bottom);
            // The y expression is integer arithmetic. The left lily (side -1) sits at y 5 and the
            // right lily (side 1) at y 13, both 0.4 inside the banks.
            Add<LilyController>(Sprite("Lily", t, side * (halfWidth - 0.4f), 5 + 8 * (side + 1) / 2), ("startScale", Vector3.one), ("endScale", Vector3.one * 1.15f), ("length", 0.15f));
        }
        // The head bank spans y -18 to -16, just below the start section. Its width of 2 ×
        // halfWidth + 4 covers the water and both 2-wide banks.
        if (start)
            Sprite("RiverHead", t, 0, bottom - 1, "Coast").AddComponent<BoxCollider2D>().size = new Vector2(2 * halfWidth + 4, 2);
        bool demo = typeof(T) == typeof(DemoTail);
        // Start and demo sections get no barrel points. Other sections get four, at heights 6, 10,
        // 14 and 18.
        var barrelPoints = start || demo ? new Transform[0] : new[] { (-1.2f, 6f), (1.2f, 10f), (0f, 14f), (-0.8f, 18f) }.Select(p => Point("BarrelPoint", t, p.Item1, p.Item2)).ToArray();
        // Police points are spaced 4 apart from the bottom, (int)(20 − bottom) / 4 of them. An
        // ordinary section gets 5 points (0 to 16); the start section gets 9 (-16 to 16). Demo
        // sections get no shield, anchors or police points.
        var tail = Add<T>(section, ("difficulty", difficulty), ("barrelPoints", barrelPoints), ("barrelPrefabs", barrelPrefabs),
            ("shield", demo ? null : Sprite("Shield", t, 0, 8, "Shield", 0.8f)),
            ("anchors", demo ? new GameObject[0] : new[] { (0f, 3f), (1.2f, 12f), (-1f, 16f) }.Select(p => Sprite("Anchor", t, p.Item1, p.Item2, "Anchor", 0.6f)).ToArray()),
            ("policePoints", demo ? new Transform[0] : Enumerable.Range(0, (int)(20 - bottom) / 4).Select(i => Point("PolicePoint", t, 0, bottom + 4 * i)).ToArray()),
            ("endPoint", Point("EndPoint", t, 0, 20)));
        // Ten demo points climb from y 1 to 19 in steps of 2. Their x is 0.8 × sin(i) with i in
        // radians, so the path weaves within ±0.8 of the middle.
        if (demo)
            Set(tail, ("demoPoints", Enumerable.Range(0, 10).Select(i => Point("DemoPoint", t, 0.8f * Mathf.Sin(i), 1 + 2 * i)).ToArray()));
        return tail;
    }

    /// <summary>
    /// Builds an empty object used only for its local position.
    /// </summary>
    private static Transform Point(string name, Transform parent, float x, float y)
    {
        var point = Go(name, parent).transform;
        point.localPosition = new Vector3(x, y);
        return point;
    }

    private static PlayerController Player(Transform holder)
    {
        // The Rigidbody2D sits on the root, while the collider and PlayerCollider sit on a child.
        // The playerCollider pair hands that child to PlayerController.
        var player = Go("Player", holder, typeof(Rigidbody2D));
        var t = player.transform;
        var collider = Go("Collider", t, typeof(PolygonCollider2D), typeof(PlayerCollider));
        collider.GetComponent<PolygonCollider2D>().size = new Vector2(0.6f, 1.2f);
        Go("Trail", t, typeof(TrailRenderer));
        var shield = Go("PlayerShield", t);
        // The shield child is scaled 1.5, which also scales its two particle children.
        shield.transform.localScale = Vector3.one * 1.5f;
        Add<PlayerShield>(shield, ("shieldIdleAnimation", Particles("ShieldIdle", shield.transform)), ("shieldRedOutlineAnimation", Particles("ShieldRedOutline", shield.transform)));
        return Add<PlayerController>(player, ("boatBubblesParticleSystem", Particles("Bubbles", t)), ("boatExplosionParticleSystem", Particles("Explosion", t)),
            ("ship", Sprite("Ship", t, 0, 0).transform), ("shipDown", Sprite("ShipDown", t, 0, 0).transform), ("shipShadow", Sprite("ShipShadow", t, 0, 0).transform),
            ("playerCollider", collider.GetComponent<PlayerCollider>()));
    }

    private static ParticleSystem Particles(string name, Transform parent) => Go(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

    private static PoliceBoatController PoliceBoat(Transform holder)
    {
        var police = Go("PoliceBoat", holder);
        // Each part is an outer object holding a child sprite named part + "Sprite". The outer
        // transform is what gets returned, which is why PoliceShip is used for both shipRot and
        // ship.
        Transform Part(string name) => Sprite(name + "Sprite", Go(name, police.transform).transform, 0, 0).transform.parent;
        var ship = Part("PoliceShip");
        return Add<PoliceBoatController>(police, ("boatBubblesParticleSystem", Particles("Bubbles", police.transform)), ("shipRot", ship), ("ship", ship),
            ("shipBulk", Part("PoliceShipBulk")), ("shipShadow", Part("PoliceShipShadow")), ("trailRenderer", Go("Trail", police.transform, typeof(TrailRenderer)).GetComponent<TrailRenderer>()));
    }

    /// <summary>Missions with ids from 1 in order, as MissionManager expects.</summary>
    private static MissionManager Missions()
    {
        var go = Go("MissionManager");
        (string, object)[] Mission(int id, string key, int count, int times = 1, bool inRow = false) =>
            new (string, object)[] { ("id", id), ("descriptionKey", key), ("reward", 10 * id), ("conditionCount", count), ("times", times), ("inRowCondition", inRow) };
        Add<GetPointsMissionCondition>(go, Mission(1, "MISSION_Points", 100));
        Add<GetAnchorsMissionCondition>(go, Mission(2, "MISSION_Anchors", 3));
        // Missions 3 and 4 share a condition type: one needs 2 obstacles, 3 times, and the other
        // needs 3 in a row, once.
        Add<DestroyAnyObstaclesMissionCondition>(go, Mission(3, "MISSION_Barrels", 2, 3));
        Add<DestroyAnyObstaclesMissionCondition>(go, Mission(4, "MISSION_BarrelsInRow", 3, 1, true));
        // Only this condition is then limited to Easy obstacles through currenType.
        Set(Add<DestroyObstaclesMissionCondition>(go, Mission(5, "MISSION_EasyBarrels", 5)), ("currenType", Difficulty.Easy));
        Add<GetShieldsMissionCondition>(go, Mission(6, "MISSION_Shields", 2));
        Add<DestroyObstaclesUsingShieldMisiionCondition>(go, Mission(7, "MISSION_ShieldWithShield", 1));
        Add<SpendTimeInGameMissionCondition>(go, Mission(8, "MISSION_Time", 1));
        // MissionManager goes on the same object as the eight condition components, after all of
        // them have been added.
        return go.AddComponent<MissionManager>();
    }

    /// <summary>Both wheel layouts start hidden under their own parents; GuiHandWheelPanel keeps one.</summary>
    private static void Wheels(Transform canvas)
    {
        var panel = Ui("WheelPanel", canvas, 540, 330, 500, 500);
        // Each layout is a hidden holder with a Handwheel on a middle object, whose child carries
        // the Image, CanvasGroup and GuiHandWheel. The image's parent is that middle object.
        Handwheel Wheel(string name)
        {
            var parent = Ui(name + "Holder", panel.transform, 540, 330, 500, 500);
            parent.SetActive(false);
            var image = Ui(name + "Image", Ui(name, parent.transform, 540, 330, 500, 500).transform, 540, 330, 500, 500, typeof(Image), typeof(CanvasGroup), typeof(GuiHandWheel));
            return Add<Handwheel>(image.transform.parent.gameObject, ("guiHandWheel", image.GetComponent<GuiHandWheel>()));
        }
        Add<GuiHandWheelPanel>(panel, ("handWheel", Wheel("Handwheel")), ("xPhoneXHandwheel", Wheel("HandwheelX")));
    }

    /// <summary>
    /// Every screen covers the full canvas, and it starts inactive unless active is true.
    /// </summary>
    private static T Screen<T>(string name, Transform parent, bool active = false) where T : Component
    {
        var screen = Ui(name, parent, 540, 960, 1080, 1920).AddComponent<T>();
        screen.gameObject.SetActive(active);
        return screen;
    }

    /// <summary>Screens fade these elements in and out.</summary>
    private static void Fade(params Component[] elements)
    {
        foreach (var element in elements)
            element.gameObject.AddComponent<GuiFadeAnimation>();
    }

    /// <summary>
    /// All currency readouts sit at 900, 1820 on their screens, and the Text returned is the label
    /// under the GuiCurrencyShower.
    /// </summary>
    private static Text Currency(string name, Transform parent) => Label(name, parent, 900, 1820).gameObject.AddComponent<GuiCurrencyShower>().GetComponent<Text>();

    private static GameObject StartPanel(GuiMainController main)
    {
        var panel = Ui("StartPanel", main.transform, 540, 960, 1080, 1920).transform;
        Label("Title", panel, 540, 1500, "GUI_Start_Title");
        Currency("Currency", panel);
        Button("Play", panel, 540, 900, main.PlayButton, "GUI_Play");
        // The button is created with no action because its GuiAdButton has to be added first. The
        // listener is then attached to that component.
        var noAds = Button("NoAds", panel, 180, 1820, null, "GUI_NoAds").gameObject.AddComponent<GuiAdButton>();
        noAds.GetComponent<Button>().onClick.AddListener(noAds.TurnOffAd);
        var debug = Ui("DebugPanel", panel, 540, 1200, 1080, 300).AddComponent<GuiDebugPanel>();
        Label("RotationLabel", debug.transform, 200, 1300, "GUI_Debug_Rotation");
        Label("DelayLabel", debug.transform, 200, 1200, "GUI_Debug_Delay");
        debug.RotationText = Label("RotationText", debug.transform, 450, 1300);
        debug.DelayText = Label("DelayText", debug.transform, 450, 1200);
        // The debug buttons step rotation by whole units and delay by 0.1 in either direction.
        Button("RotationDown", debug.transform, 700, 1300, () => debug.AddRotation(-1));
        Button("RotationUp", debug.transform, 900, 1300, () => debug.AddRotation(1));
        Button("DelayDown", debug.transform, 700, 1200, () => debug.AddDelay(-0.1f));
        Button("DelayUp", debug.transform, 900, 1200, () => debug.AddDelay(0.1f));
        debug.interstitial = Button("Interstitial", debug.transform, 300, 1100, debug.ShowInterstitial);
        debug.rewarded = Button("Rewarded", debug.transform, 780, 1100, debug.ShowRewarded);
        return panel.gameObject;
    }

    private static GuiGameScreen GameScreen(Transform panels, Transform holder)
    {
        var screen = Screen<GuiGameScreen>("GameScreen", panels);
        var t = screen.transform;
        var score = Label("Score", t, 540, 1800);
        Fade(score);
        // The start line and the police dialog begin hidden inside the game screen, which is
        // itself inactive until shown.
        var startLine = Ui("StartLine", t, 540, 1100, 1080, 300).AddComponent<GuiStartLine>();
        Set(startLine, ("startText", Label("StartText", startLine.transform, 540, 1150)), ("counterText", Label("Counter", startLine.transform, 540, 1050)));
        startLine.gameObject.SetActive(false);
        var police = Screen<GuiPoliceDialog>("PoliceDialog", t);
        Label("PoliceText", police.transform, 540, 1100, "GUI_Police_Text");
        Button("ClosePolice", police.transform, 540, 900, police.Close, "GUI_Close");
        var balance = Ui("Balance", t, 900, 1700, 300, 100, typeof(CanvasGroup));
        var icon = Ui("BalanceIcon", balance.transform, 820, 1700, 80, 80, typeof(Image));
        // The flying anchor is built under the prefab holder, not on the screen. The icon
        // transform passed as endPos sits inside the balance display.
        var flying = Ui("FlyingAnchor", holder, 0, 0, 80, 80);
        Add<GuiFlyingAnchor>(flying, ("speed", 8f), ("anchorTransform", Ui("FlyingAnchorIcon", flying.transform, 0, 0, 80, 80, typeof(Image)).GetComponent<Image>()));
        return Set(screen, ("pointsAmountText", score), ("guiStartLine", startLine), ("guiPoliceDialog", police), ("anchorUI", flying.GetComponent<GuiFlyingAnchor>()), ("endPos", icon.transform),
            ("balanceText", Add<GuiCurrencyGameShower>(balance, ("balanceText", Label("BalanceText", balance.transform, 940, 1700)), ("anchorIconTransform", icon.transform))));
    }

    private static GuiContinueScreen ContinueScreen(GuiMainController main)
    {
        var screen = Screen<GuiContinueScreen>("ContinueScreen", main.transform);
        var t = screen.transform;
        // Only the circle's Image goes to ContinueCircleView, while the title, circle and both
        // buttons get fade components.
        var circle = Ui("Circle", t, 540, 1100, 400, 400, typeof(Image));
        Fade(Label("ContinueTitle", t, 540, 1500, "GUI_Continue_Title"), circle.transform,
            Button("Continue", t, 540, 800, screen.ContinueButton, "GUI_Continue"), Button("NoThanks", t, 540, 600, screen.NoThanksButton, "GUI_NoThanks"));
        return Set(screen, ("continueCircleView", Add<ContinueCircleView>(circle, ("circle", circle.GetComponent<Image>()))), ("guiMainController", main));
    }

    private static void LooseScreen(GuiLooseScreen screen, GuiGiftScreen giftScreen)
    {
        var t = screen.transform;
        Currency("ResultsCurrency", t);
        var points = Label("Points", t, 540, 1400);
        var best = Label("BestPoints", t, 540, 1300);
        Fade(Label("ResultsTitle", t, 540, 1550, "GUI_Loose_Title"), points, best);
        // These four buttons are created with no click action here. The screen receives them
        // through its fields instead.
        Set(screen, ("resultsPoints", points), ("bestPointsAmountText", best), ("bestPointsKey", "GUI_Loose_Best"),
            ("missionButton", Button("Missions", t, 240, 900, null, "GUI_Missions")), ("storeButton", Button("Store", t, 840, 900, null, "GUI_Store")),
            ("playButton", Button("PlayAgain", t, 540, 700, null, "GUI_Play")), ("closeButton", Button("Close", t, 540, 500, null, "GUI_Close")));
        // Both side panels are given their button transforms, and the gift panel also gets the
        // results and gift screens it links to.
        var gift = Ui("GiftPanel", t, 900, 1100, 300, 150).AddComponent<GuiGift>();
        var giftButton = Button("Gift", gift.transform, 900, 1100, gift.TryToGetPresent);
        Set(gift, ("giftButton", giftButton.transform), ("giftText", Label("GiftText", giftButton.transform, 900, 1100, "GUI_Gift")),
            ("timeText", Label("GiftTime", giftButton.transform, 900, 1050)), ("guiLooseScreen", screen), ("guiGiftScreen", giftScreen));
        var freeAnchors = Ui("FreeAnchorsPanel", t, 180, 1100, 300, 150).AddComponent<GuiAnchorsForRewardedVideo>();
        var adButton = Button("FreeAnchors", freeAnchors.transform, 180, 1100, freeAnchors.ShowAd, "GUI_Free_Anchors");
        Set(freeAnchors, ("rewardedButton", adButton.transform));
    }

    private static void StoreScreen(GuiStoreScreen screen, GuiLooseScreen results, Transform holder)
    {
        var t = screen.transform;
        Fade(Label("StoreTitle", t, 540, 1650, "GUI_Store_Title"));
        Currency("StoreCurrency", t);
        Button("Back", t, 540, 300, screen.CloseButton, "GUI_Back");
        // The boat tile is a template built under the prefab holder. Its price, ad and daily tags
        // share one spot at y -150, and GuiBoat receives all three objects.
        var tile = Ui("BoatTile", holder, 0, 0, 300, 400, typeof(Image), typeof(Button), typeof(GuiButton), typeof(CanvasGroup));
        var tt = tile.transform;
        GameObject Tag(string name) => Ui(name, tt, 0, -150, 200, 60);
        GameObject price = Tag("PriceTag"), adTag = Tag("AdTag"), dailyTag = Tag("DailyTag");
        Add<GuiBoat>(tile, ("selectedScale", Vector3.one * 1.1f), ("unselectedScale", Vector3.one), ("selectedWidth", 320f), ("unSelectedWidth", 300f),
            ("priceText", Label("Price", price.transform, 0, -150)), ("boatImage", Ui("BoatImage", tt, 0, 30, 250, 250, typeof(Image)).GetComponent<Image>()),
            ("boatCanvasGroup", tile.GetComponent<CanvasGroup>()), ("lockerIcon", Ui("Locker", tt, 0, 30, 100, 100, typeof(Image))),
            ("priceObject", price), ("addsObject", adTag), ("dailyObject", dailyTag), ("selectObject", Ui("Selected", tt, 0, 180, 60, 60, typeof(Image))),
            ("addsCount", Label("AdCount", adTag.transform, 30, -150)), ("dailyDaysCount", Label("DailyDays", dailyTag.transform, 0, -150)),
            ("adAvailableColour", Color.white), ("adNotAvailableColour", Color.gray), ("adImage", Ui("AdIcon", adTag.transform, -60, -150, 50, 50, typeof(Image)).GetComponent<Image>()));
        Set(screen, ("boatTemplate", tile.GetComponent<GuiBoat>()), ("content", Ui("Content", t, 540, 1000, 1080, 600).transform), ("guiLooseScreen", results));
    }

    private static void GiftScreen(GuiGiftScreen screen, GuiLooseScreen results, GuiStoreScreen store)
    {
        var t = screen.transform;
        var present = Ui("Present", t, 540, 1100, 400, 400, typeof(Image), typeof(Animator));
        // The present starts hidden. Animators are added to the Open and Thanks buttons here
        // because Button() does not give them one.
        present.SetActive(false);
        var open = Button("Open", t, 540, 600, screen.OpenPresent, "GUI_Gift_Open");
        var thanks = Button("Thanks", t, 540, 400, screen.ThanksButton, "GUI_Gift_Thanks");
        var texts = Ui("GiftTexts", t, 540, 1600, 1080, 200, typeof(Animator));
        var reward = Ui("RewardPanel", t, 540, 1100, 600, 400, typeof(Animator));
        var anchors = Ui("AnchorsPresent", reward.transform, 540, 1100, 300, 100);
        Set(screen, ("present", present), ("presentAnimator", present.GetComponent<Animator>()), ("openButtonAnimator", open.gameObject.AddComponent<Animator>()),
            ("thanksButtonAnimator", thanks.gameObject.AddComponent<Animator>()), ("textAnimator", texts.GetComponent<Animator>()), ("rewardPanelAnimator", reward.GetComponent<Animator>()),
            ("boatPresent", Ui("BoatPresent", reward.transform, 540, 1100, 300, 300, typeof(Image)).GetComponent<Image>()), ("anchorsPresentPanel", anchors),
            ("textPresent", Label("AnchorsAmount", anchors.transform, 540, 1100)), ("confetti", Particles("Confetti", t)), ("guiLooseScreen", results),
            ("guiStoreScreen", store), ("guiGiftScreen", screen), ("openUrPresentText", Label("OpenYourPresent", texts.transform, 540, 1600, "GUI_Gift_OpenYourPresent").gameObject),
            ("congratulationsText", Label("Congratulations", texts.transform, 540, 1600, "GUI_Gift_Congratulations").gameObject),
            ("boatsButton", Button("Boats", t, 540, 800, screen.BoatsButton, "GUI_Gift_Boats").gameObject));
    }

    private static GuiDailyBonusScreen DailyBonusScreen(Transform canvas, Transform holder)
    {
        var screen = Screen<GuiDailyBonusScreen>("DailyBonusScreen", canvas);
        var t = screen.transform;
        Label("DailyTitle", t, 540, 1650, "GUI_Daily_Title");
        // The bonus item and page dot are templates under the prefab holder, handed to the screen
        // and page container as their patterns.
        var item = Ui("DailyBonusItem", holder, 0, 0, 600, 600);
        Add<GuiDailyBonusItem>(item, ("anchorAmount", Label("BonusAnchors", item.transform, 0, -100)), ("anshorIcon", Ui("BonusAnchorIcon", item.transform, 0, 50, 200, 200, typeof(Image)).GetComponent<Image>()),
            ("shipImage", Ui("BonusShip", item.transform, 0, 50, 300, 300, typeof(Image)).GetComponent<Image>()));
        var dot = Ui("PageDot", holder, 0, 0, 30, 30, typeof(Image), typeof(Button));
        Add<GuiBonusPageView>(dot, ("lastDayRewardBubble", Ui("RewardBubble", dot.transform, 0, 40, 60, 60, typeof(Image)).GetComponent<Image>()),
            ("selectPageColor", Color.white), ("unSelectPageColor", Color.gray), ("selectSize", 40), ("unSelectSize", 30));
        var pages = Ui("Pages", t, 540, 500, 600, 60);
        var scroll = Ui("Scroll", t, 540, 1000, 600, 600, typeof(ScrollRect));
        // The container is 4200 wide, which is seven times the 600 width of the item and the
        // scroll, matching the seven bonuses built for DailyBonusManager.
        Set(screen, ("dayNumber", Label("DayNumber", t, 540, 1450)), ("dayNumberKey", "GUI_Daily_Day"), ("dayNumberDoneIcon", Ui("DayDone", t, 800, 1450, 60, 60, typeof(Image)).GetComponent<Image>()),
            ("claimButton", Button("Claim", t, 540, 350, null, "GUI_Daily_Claim")), ("item", item.transform), ("dailyBonusItemTemplate", item.GetComponent<GuiDailyBonusItem>()),
            ("pagesContainer", Add<GuiDailyBonusPages>(pages, ("pageTemplate", dot.GetComponent<GuiBonusPageView>()), ("pagesContent", Ui("PagesContent", pages.transform, 540, 500, 600, 60).transform))),
            ("swipeControl", screen.gameObject.AddComponent<SwipeControl>()), ("container", Ui("Container", scroll.transform, 540, 1000, 4200, 600).transform), ("scroll", scroll.GetComponent<ScrollRect>()));
        screen.gameObject.AddComponent<GuiScaleAnimation>();
        return screen;
    }

    private static GuiRateScreen RateScreen(Transform canvas)
    {
        var screen = Screen<GuiRateScreen>("RateScreen", canvas);
        Fade(Label("RateTitle", screen.transform, 540, 1200, "GUI_Rate_Title"), Label("RateText", screen.transform, 540, 1100, "GUI_Rate_Text"));
        Button("CloseRate", screen.transform, 540, 900, screen.Close, "GUI_Close");
        return screen;
    }

    private static GuiMissionSucceessPopup MissionPopup(Transform canvas)
    {
        // The popup object stays active while its panel starts hidden, so only the panel's
        // contents are out of view.
        var popup = Ui("MissionPopup", canvas, 540, 960, 1080, 1920).AddComponent<GuiMissionSucceessPopup>();
        var panel = Ui("MissionPanel", popup.transform, 540, 1000, 800, 500);
        Label("MissionDone", panel.transform, 540, 1150, "GUI_Mission_Done");
        Button("CloseMission", panel.transform, 540, 850, popup.Close, "GUI_Close");
        panel.SetActive(false);
        return Set(popup, ("panel", panel), ("descriptionText", Label("MissionDescription", panel.transform, 540, 1000)));
    }
}
