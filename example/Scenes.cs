/*
 * Assembles each scene out of plain GameObjects in code: small helpers create objects, add
 * components, parent them and set the scripts' public fields, and Register hands the three
 * builders to Host under their scene names. Host runs a builder inside LoadScene while Awake is
 * held back, so every field set here is in place before any script's Awake or OnEnable runs, and
 * the builders may wire things in any order. Objects meant to be copied at run time are made as
 * inactive roots outside the canvas, so the scene start never wakes them, and they reach the
 * scripts through their prefab fields.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code from the project's classes, wired as the scene files would
/// be, and registers them with the engine stand-in so that LoadScene finds them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Host keeps builders in a dictionary, so registering a name twice keeps only the last
    /// builder, and loading a name not listed here throws.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Menu", BuildMenu);
        Host.RegisterScene("Game", BuildGame);
        Host.RegisterScene("Benchmark03", BuildBenchmark);
    }

    /// <summary>
    /// Components are added in the order given. SetParent keeps the world position, so a new object
    /// stays at the world origin: under a canvas at (400, 300) its localPosition becomes (-400,
    /// -300, 0).
    /// </summary>
    private static GameObject Make(string name, Transform parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent);
        return go;
    }

    // A UI object: its transform is a RectTransform
    private static GameObject MakeUI(string name, Transform parent, params Type[] types)
    {
        // The GameObject constructor turns typeof(RectTransform) into the object's transform
        // instead of adding it as a component, so it can sit in the same list as the caller's
        // types.
        List<Type> all = new List<Type>(types);
        all.Insert(0, typeof(RectTransform));
        return Make(name, parent, all.ToArray());
    }

    private static TextMeshProUGUI Text(string name, Transform parent)
    {
        return MakeUI(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
    }

    private static Button MakeButton(string name, Transform parent, Action onClick)
    {
        Button button = MakeUI(name, parent, typeof(Image), typeof(Button), typeof(ButtonSoundView)).GetComponent<Button>();
        // onClick takes a UnityAction, so the plain Action is wrapped in a lambda; it runs on each
        // click, not now.
        button.onClick.AddListener(() => onClick());
        return button;
    }

    private static Toggle MakeToggle(string name, Transform parent, bool isOn, Action<Toggle> onChange)
    {
        Toggle toggle = MakeUI(name, parent, typeof(Toggle)).GetComponent<Toggle>();
        // isOn is set before the listener is added, so whatever that assignment triggers never
        // reaches onChange. The listener ignores the new value v and passes the toggle itself.
        toggle.isOn = isOn;
        toggle.onValueChanged.AddListener(v => onChange(toggle));
        return toggle;
    }

    private static GameObject Inactive(GameObject go)
    {
        // Returns the same object so the call can wrap Make or MakeUI inline. An inactive object
        // is skipped by the Awake and OnEnable pass at scene start and by every frame's Start and
        // Update until it is activated.
        go.SetActive(false);
        return go;
    }

    private static List<T> Blank<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        List<T> list = new List<T>();
        // Each item gets the name plus its index: Blank<AudioClip>("sfx", 6) gives sfx0 to sfx5,
        // and a count of zero gives an empty list.
        for (int i = 0; i < count; i++) list.Add(new T { name = name + i });
        return list;
    }

    private static void MakeCamera()
    {
        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(CameraSettings));
        // Tagged MainCamera and placed 10 units back from the z = 0 plane that the other objects
        // are built on.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
    }

    // Settings with its sound controller: two sources and six blank clips
    private static GameObject MakeSettings(params Type[] types)
    {
        GameObject settings = Make("Settings", null, types);
        // The tag makes this object findable with FindGameObjectWithTag("Settings").
        settings.tag = "Settings";
        SoundController sound = settings.AddComponent<SoundController>();
        // Both sources sit on one object: the first goes to backgroundSource and the second to
        // fxSource. GetComponent<AudioSource> only ever returns the first.
        sound.backgroundSource = settings.AddComponent<AudioSource>();
        sound.fxSource = settings.AddComponent<AudioSource>();
        sound.sounds = Blank<AudioClip>("sfx", 6);
        // global:: picks the SceneManager declared outside any namespace; BuildMenu and BuildGame
        // fetch it for their buttons.
        settings.AddComponent<global::SceneManager>();
        return settings;
    }

    private static Transform MakeCanvas()
    {
        Transform canvas = MakeUI("Canvas", null, typeof(Canvas)).transform;
        // Centre of the screen in pixels, e.g. (400, 300) on an 800 by 600 screen.
        canvas.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
        return canvas;
    }

    private static void SoundToggle(Transform parent)
    {
        // The listener looks the view up on every change, so adding ToogleSoundButtonView after
        // MakeToggle returns is enough. The toggle starts on.
        MakeToggle("Sound", parent, true, t => t.GetComponent<ToogleSoundButtonView>().OnToggle(t)).gameObject.AddComponent<ToogleSoundButtonView>();
    }

    public static void BuildMenu()
    {
        MakeCamera();
        global::SceneManager scenes = MakeSettings().GetComponent<global::SceneManager>();
        Transform panel = MakeUI("MainPanel", MakeCanvas()).transform;
        MainPanelView view = panel.gameObject.AddComponent<MainPanelView>();
        view.highscoreText = Text("Best", panel);
        view.starText = Text("Stars", panel);
        // The lambda holds this scene's SceneManager and asks it for Game only when Play is
        // clicked.
        MakeButton("Play", panel, () => scenes.LoadScene("Game"));
        SoundToggle(panel);
    }

    public static void BuildGame()
    {
        MakeCamera();
        GameObject settings = MakeSettings(typeof(Configurations), typeof(HexColorDatabase), typeof(HexShapeDatabase), typeof(DragController));
        // Awake still runs for the disabled DragController when the scene loads, because Host
        // wakes every script on an active object whatever its enabled flag. OnEnable, Start and
        // Update wait until enabled is set back to true.
        settings.GetComponent<DragController>().enabled = false;
        settings.AddComponent<UnityAdsController>();
        settings.AddComponent<NeighborhoodEffectRenderer>();
        global::SceneManager scenes = settings.GetComponent<global::SceneManager>();

        // Prefabs: inactive objects out of the scene's hierarchy
        GameObject hex = Inactive(Make("Hex", null, typeof(HexTile), typeof(HexTileAnimation), typeof(PolygonCollider2D)));
        hex.GetComponent<PolygonCollider2D>().points = Hex.GetHexCorners(new Hex(0, 0)).ToArray();
        Make("Sprite", hex.transform, typeof(SpriteRenderer));
        GameObject shapeSlot = Inactive(Make("ShapeSlot", null, typeof(HexShapeSlotObject), typeof(BoxCollider2D)));
        shapeSlot.GetComponent<BoxCollider2D>().size = new Vector2(5, 5);
        GameObject popup = Inactive(MakeUI("ScorePopup", null, typeof(TextMeshProUGUI), typeof(ScoreTextUIAnimation)));
        GameObject coin = Inactive(MakeUI("Coin", null, typeof(Image)));
        GameObject splash = Inactive(MakeUI("ComboSplash", null, typeof(Image)));

        GameObject board = Make("Board", null, typeof(ScoreManager), typeof(ComboCounter), typeof(HexMap));
        GameObject slots = Make("Slots", null, typeof(HexShapeSlotManager));
        // Left, Middle and Right are empty children of Slots, at child indexes 0, 1 and 2.
        slots.GetComponent<HexShapeSlotManager>().hexShapeSlotPrefab = shapeSlot;
        Make("Left", slots.transform);
        Make("Middle", slots.transform);
        Make("Right", slots.transform);

        Transform canvas = MakeCanvas();
        Transform hud = MakeUI("HUD", canvas).transform;
        ScoreManager score = board.GetComponent<ScoreManager>();
        score.currentScoreText = Text("Score", hud);
        score.highestScoreText = Text("Best", hud);
        score.coinAmountText = Text("Coins", hud);
        score.textAnimationPrefab = popup;
        score.coinPrefab = coin;
        ComboCounter combo = board.GetComponent<ComboCounter>();
        combo.comboMultiplierText = Text("Combo", hud);
        combo.progressBar = MakeUI("ComboBar", hud, typeof(Image)).GetComponent<Image>();
        combo.progressBar.fillAmount = 0;
        combo.comboSplashImages = Blank<Sprite>("splash", 3);
        combo.comboColor = new Color(1f, 0.8f, 0.2f);
        combo.combosSplashPrefab = splash;
        // This uses the same late-added view pattern as SoundToggle. The Lotus toggle starts off
        // and calls OnLotusBoosterClick on every change, whether on or off.
        MakeToggle("Lotus", hud, false, t => t.GetComponent<LotusController>().OnLotusBoosterClick()).gameObject.AddComponent<LotusController>();
        SoundToggle(hud);
        score.scoreParent = MakeUI("ScoreParent", canvas).transform;

        HexMap map = board.GetComponent<HexMap>();
        map.hexPrefab = hex;
        // The tutorial pieces are inactive children of the canvas, so their scripts wake only once
        // each piece is activated.
        map.tutorialPanel = Inactive(MakeUI("TutorialPanel", canvas)).transform;
        Text("TutorialText", map.tutorialPanel);
        map.tutorialBlackMask = Inactive(MakeUI("TutorialBlackMask", canvas, typeof(Image), typeof(TutorialBlackMask))).transform;
        map.tutorialBlackMask.GetComponent<TutorialBlackMask>().masks = Blank<Sprite>("mask", 3);
        MakeUI("MaskTop", map.tutorialBlackMask, typeof(Image));
        MakeUI("MaskBottom", map.tutorialBlackMask, typeof(Image));
        map.tutorialHand = Inactive(MakeUI("TutorialHand", canvas, typeof(Image), typeof(TutorialHand))).transform;

        // The screen and both its panels start inactive. Activating the screen alone leaves
        // NoMoreMoves and GameOverPanel hidden, because each has its own inactive flag.
        map.gameOverScreen = Inactive(MakeUI("GameOverScreen", canvas, typeof(Image), typeof(GameOverScreenView))).transform;
        Transform noMoreMoves = Inactive(MakeUI("NoMoreMoves", map.gameOverScreen, typeof(NoMoreMovesPanelView))).transform;
        MakeUI("NoMoreMovesImage", noMoreMoves, typeof(Image));
        Transform panel = Inactive(MakeUI("GameOverPanel", map.gameOverScreen, typeof(GameOverPanelView))).transform;
        GameOverPanelView view = panel.GetComponent<GameOverPanelView>();
        view.highscoreText = Text("Best", panel);
        view.currentScoreText = Text("Score", panel);
        view.newHighScoreText = Text("NewHighScore", panel);
        view.newHighScoreText.text = "New high score!";
        // Its own flag keeps it hidden when the panel above it is shown, until it is turned on
        // directly.
        view.newHighScoreText.gameObject.SetActive(false);
        // Buttons sits under ContinueGroup, which starts inactive, so the Continue button stays
        // hidden until ContinueGroup itself is activated.
        Transform buttons = MakeUI("Buttons", Inactive(MakeUI("ContinueGroup", panel)).transform).transform;
        Transform onlyCancel = Inactive(MakeUI("OnlyCancel", panel)).transform;
        // gameOverGroup points at OnlyCancel, the group holding Restart and Home.
        MakeButton("Continue", buttons, view.OnContinue).gameObject.AddComponent<ContinuePlayingButtonView>().gameOverGroup = onlyCancel;
        // The method group is bound to this scene's SceneManager.
        MakeButton("Restart", onlyCancel, scenes.RestartScene);
        MakeButton("Home", onlyCancel, () => scenes.LoadScene("Menu"));
    }

    public static void BuildBenchmark()
    {
        MakeCamera();
        // The scene holds only the camera and this one object, set to SpawnType 0 and NumberOfNPC
        // 12. Its Font exists only in memory, named Arial.
        TMPro.Examples.Benchmark03 benchmark = Make("Benchmark", null, typeof(TMPro.Examples.Benchmark03)).GetComponent<TMPro.Examples.Benchmark03>();
        benchmark.SpawnType = 0;
        benchmark.NumberOfNPC = 12;
        benchmark.TheFont = new Font { name = "Arial" };
    }
}
