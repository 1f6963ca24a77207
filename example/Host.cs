/*
 * The host's part of the game: builds scene 0 as the engine would load it (the objects, components
 * and public fields that the scripts name, blank placeholders for missing art), wires each button as
 * the scene does, then reads a user's input from standard input, one command a line:
 *   click NAME | type NAME TEXT | press NAME | release NAME | track TARGET found|lost
 *   move TARGET X Y Z | key KEY | wait SECONDS | show
 * Options: --ios (the platform is Android otherwise), --no-torch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Keeps the top-level objects it makes in roots; Start must run once before any Run call, and each
/// Run line then drives one command plus its frames.
/// </summary>
public static class Host
{
    /// <summary>
    /// Game time per frame: each Engine.Frame call advances Time.time by 0.1 s, and wait turns
    /// seconds into frames with it.
    /// </summary>
    public const float FrameTime = 0.1f;
    /// <summary>
    /// Objects made without a parent; Show walks only these and their children, and BuildScene0
    /// clears the list so a rebuilt scene does not keep the old roots.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// The options change static settings before Start so the scripts see them from their first
    /// Awake; then each input line runs until the input ends.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Contains("--ios")) Application.platform = RuntimePlatform.IPhonePlayer;
        if (args.Contains("--no-torch")) CameraDevice.Instance.hasTorch = false;
        Start();
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    /// <summary>
    /// LoadScene only records the index, so the first Frame builds the scene and sends Awake,
    /// OnEnable, Start and Update; the second frame gives Start to behaviours switched on during
    /// the first.
    /// </summary>
    public static void Start()
    {
        // The index is ignored: any LoadScene call rebuilds scene 0.
        Engine.BuildScene = index => BuildScene0();
        SceneManager.LoadScene(0);
        Engine.Frame(FrameTime);
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// A blank line does nothing and an unknown command prints a notice without a frame; a failing
    /// command, such as a missing name, a missing word or a bad number, is reported as an exception
    /// and the frame still runs.
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "click":
                    // Selects the button first so a handler reading
                    // EventSystem.current.currentSelectedGameObject sees the clicked object; a
                    // name without a Button component throws and is reported.
                    EventSystem.current.currentSelectedGameObject = Find(words[1]);
                    Find(words[1]).GetComponent<Button>().onClick();
                    break;
                // Splits the raw line into at most three parts so the text keeps its inner spaces:
                // type Code AB CD sets AB CD; with no text the field becomes empty.
                case "type": Find(words[1]).GetComponent<InputField>().text = line.Split(' ', 3).ElementAtOrDefault(2) ?? ""; break;
                // The first Find makes press fail when the named button is not active; release
                // skips that check, so it still reaches the controller after the button is hidden.
                case "press": Find(words[1]); Find("ButtonController").GetComponent<ButtonController>().actionPressButton(words[1]); break;
                case "release": Find("ButtonController").GetComponent<ButtonController>().actionLeaveButton(words[1]); break;
                case "track":
                    Find(words[1]).GetComponent<TrackableBehaviour>().SetStatus(
                        words[2] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                    break;
                case "move":
                    // All words after the target are parsed with the invariant culture, so 1.5
                    // works in any locale; fewer than three numbers throws and extra ones are
                    // ignored.
                    var at = words.Skip(2).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                    Find(words[1]).transform.localPosition = new Vector3(at[0], at[1], at[2]);
                    break;
                // Enum.Parse is case-sensitive here, so only Escape, Space and Return work; the
                // key stays held for this command's single frame and is cleared when that frame
                // ends.
                case "key": Input.Hold(Enum.Parse<KeyCode>(words[1])); break;
                case "wait":
                    // Runs one frame fewer than the rounded count because Run's closing frame
                    // makes the last: wait 1 gives 10, so 9 frames here plus 1; wait 0 or 0.1
                    // gives only the closing frame.
                    for (int i = 1; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); i++) Engine.Frame(FrameTime);
                    break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + words[0]); return;
            }
        }
        catch (Exception e) { Engine.Report("exception", e.Message); }
        // Every handled command, failed or not, advances one frame so Update and coroutines react
        // to it.
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Only active objects are found, and the first created wins among equal names, so Text finds
    /// the first visible button label.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException(name + " is not on the screen");

    /// <summary>
    /// Prints the active tree depth-first, one object a line, indented two spaces per ancestor,
    /// leaving out objects whose Text is empty; objects without any Text stay, since null differs
    /// from the empty string.
    /// </summary>
    static void Show()
    {
        foreach (var t in roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Where(t => t.gameObject.activeInHierarchy && t.GetComponent<Text>()?.text != ""))
        {
            int depth = 0;
            for (var p = t.parent; p != null; p = p.parent) depth++;
            Console.WriteLine(new string(' ', depth * 2) + t.name + string.Concat(t.gameObject.GetComponents<Component>().Select(Describe)));
        }
    }

    /// <summary>
    /// Turns one component into a suffix; the first matching case wins, so a MeshRenderer falls to
    /// the Renderer case and prints MeshRenderer(skin, eyes, fur). An Image shows its override
    /// sprite's name, else its fill only below 1, as fill 0.35.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Transform or Button or Canvas => "",
        Text t => " \"" + t.text + "\"",
        InputField f => " [" + f.text + "]" + (f.interactable ? "" : " locked"),
        Image i => i.overrideSprite ? " sprite " + i.overrideSprite.name : i.fillAmount < 1 ? $" fill {i.fillAmount:0.00}" : "",
        RawImage r => r.texture ? $" shows a {r.texture.width}x{r.texture.height} picture" : "",
        Player p => $" health {p.getCurrentHealth()}/{p.Health}",
        Animator a => " state " + a.state + string.Concat(a.parameters.Select(kv => $" {kv.Key}={kv.Value}")),
        Renderer r => " " + c.GetType().Name + "(" + string.Join(", ", r.sharedMaterials.Select(m => m.name)) + ")",
        _ => " " + c.GetType().Name
    };

    /// <summary>
    /// Parentless objects go to roots so Show can reach them; every object starts active, and
    /// passing false hides it and its children from Find and Show.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent == null) roots.Add(go); else go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component => Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Button pulls in an Image through RequireComponent, and a child named Text holds the label.
    /// </summary>
    static Button Click(string name, GameObject parent, Action onClick, bool active = true)
    {
        var button = Add<Button>(name, parent, active);
        button.onClick = onClick;
        Add<Text>("Text", button.gameObject);
        return button;
    }

    static Canvas MakeCanvas(string name, bool active) => Add<Canvas>(name, null, active);

    static Texture2D Blank(string name, int width, int height)
    {
        var texture = new Texture2D(width, height) { name = name };
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++) texture.SetPixel(x, y, Color.white);
        return texture;
    }

    /// <summary>
    /// Runs inside the engine's scene load while messages are held back, so no Awake or OnEnable
    /// sees a half-built scene; they go out in creation order once the build returns.
    /// </summary>
    static void BuildScene0()
    {
        roots.Clear();
        var host = Make("ButtonController");
        host.AddComponent<AudioSource>();
        host.AddComponent<Activate>();
        host.AddComponent<ScreenCapture>().watermark = Blank("watermark", 64, 16);
        var controller = host.AddComponent<ButtonController>();
        var texts = host.AddComponent<I18nController>();
        var version = host.AddComponent<ActivateButton>();
        var update = host.AddComponent<ForceUpdate>();
        var cameraSwap = host.AddComponent<CameraSwap>();
        var store = host.AddComponent<OpenStore>();
        store.appIdGoogle = "com.example.animals";
        store.appIdApple = "000000000";
        var mail = host.AddComponent<SendMail>();
        var video = host.AddComponent<PlayVideo>();
        Make("CaptureAndSave").AddComponent<CaptureAndSave>();

        var arCamera = Make("ARCamera");
        arCamera.AddComponent<ComponentFactoryStarterBehaviour>();
        arCamera.AddComponent<KeepAliveBehaviour>();
        arCamera.AddComponent<DigitalEyewearBehaviour>();
        arCamera.AddComponent<DeviceTrackerBehaviour>();
        Add<BackgroundPlaneBehaviour>("BackgroundPlane", arCamera).gameObject.AddComponent<HideExcessAreaBehaviour>();
        var mask = Make("MaskOut", arCamera);
        mask.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "skin" }, new Material { name = "eyes" }, new Material { name = "fur" } };
        mask.AddComponent<MaskOutBehaviour>().maskMaterial = new Material { name = "mask" };
        var word = Make("Word");
        word.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "letters" } };
        Add<Text>("Text", word).text = "word";
        word.AddComponent<TurnOffWordBehaviour>();

        var menu = MakeCanvas("Menu", true);
        var activation = MakeCanvas("Activation", false);
        var help = MakeCanvas("Help", false);
        var updateCanvas = MakeCanvas("UpdateCanvas", false);
        var ui = Make("UI");
        ui.AddComponent<Canvas>();
        Action openActivation = () => activation.gameObject.SetActive(true);

        texts.textHeader = Add<Text>("Header", menu.gameObject);
        var menuButtons = Make("MenuButtons", menu.gameObject);
        texts.buttonPlay = Click("Play", menuButtons, controller.click_Play);
        texts.buttonActivateIndex = Click("Activate", menuButtons, openActivation);
        texts.buttonFriends = Click("Friends", menuButtons, () => { });
        texts.buttonInstructions = Click("Instructions", menuButtons, video.play);
        texts.buttonSite = Click("Site", menuButtons, controller.click_GotoSite);
        texts.buttonRate = Click("Rate", menuButtons, store.openStore);
        texts.buttonFeedback = Click("Feedback", menuButtons, mail.EmailUs);
        version.panelButton = menuButtons;
        version.btnActivate = texts.buttonActivateIndex.gameObject;
        version.textVersion = Add<Text>("Version", menu.gameObject);
        var languages = Make("Languages", menu.gameObject);
        texts.textHeaderLang = Add<Text>("HeaderLang", languages);
        // Each loop pass has its own locale variable, so each language button passes its own code.
        foreach (var locale in new[] { "en", "ru", "de" }) Click(locale, languages, () => controller.click_ToggleLanguage(locale));
        texts.buttonBackLang = Click("BackLang", languages, () => languages.SetActive(false));

        texts.textActivation = Add<Text>("TextActivation", activation.gameObject);
        var code = Add<InputField>("Code", activation.gameObject);
        texts.inputCodePlaceholder = Add<Text>("Placeholder", code.gameObject);
        // Passes the InputField itself, so the handler reads whatever text the type command put in
        // it.
        texts.buttonActivate = Click("Submit", activation.gameObject, () => controller.click_SubmitActivate(code));
        texts.buttonBack = Click("Back", activation.gameObject, () => activation.gameObject.SetActive(false));

        texts.textHelpHeader = Add<Text>("HelpHeader", help.gameObject);
        texts.textHelpOne = Add<Text>("HelpOne", help.gameObject);
        texts.textHelpTwo = Add<Text>("HelpTwo", help.gameObject);
        texts.textHelpText = Add<Text>("HelpText", help.gameObject);
        texts.buttonHelpFeedback = Click("HelpFeedback", help.gameObject, mail.EmailUs);

        texts.textUpdateHeader = Add<Text>("UpdateHeader", updateCanvas.gameObject);
        texts.buttonUpdate = Click("Update", updateCanvas.gameObject, store.openStore);
        update.forceCanvas = updateCanvas;

        Click("HelpButton", ui, controller.click_ToggleHelp);
        controller.lights = Click("Lights", ui, controller.click_ToggleFlashlight);
        Click("Camera", ui, cameraSwap.cameraSwitch);
        Click("Screenshot", ui, controller.click_TakeScreenshot);
        Click("Screenshot3", ui, controller.click_TakeScreenshot_3);
        Click("Video", ui, video.play);
        Click("Kill", ui, controller.click_Kill);
        texts.buttonActivateBlock = Click("ActivateBlock", ui, openActivation, false);
        var joystick = Make("Joystick", ui, false);
        // These four do nothing on click; they sit in the inactive Joystick panel, so press A
        // fails until that panel is shown.
        foreach (var name in new[] { "A", "B", "C", "D" }) Click(name, joystick, () => { });
        var background = Make("ScreenshotBackground", ui, false);
        Add<RawImage>("Picture", background);
        Click("Share", background, controller.click_ShareScreenshot);
        Click("Close", background, () => background.SetActive(false));
        var error = Make("Error", ui, false);
        Add<Text>("ErrorText", error);
        controller.canvasMenu = menu;
        controller.canvasActivate = activation;
        controller.canvasHelp = help;
        controller.panelScreenshotBackground = background;
        controller.panelScreenshot = background.transform.Find("Picture").gameObject;
        controller.panelError = error;
        controller.panelJoystick = joystick;
        controller.panelLoading = Make("Loading", ui, false);
        controller.allUI = ui;
        controller.shot = new AudioClip { name = "shutter" };
        controller.spriteClose = new Sprite { name = "close" };

        var block = texts.buttonActivateBlock.gameObject;
        // Arguments run name, place, class, food, free, health, strength, dexterity: Carrot is the
        // only food and Bear the only one not free.
        Target("Wolf", 0, 1, false, true, 100, 20, 100, block);
        Target("Hare", 1, 2, false, true, 60, 5, 0, block);
        Target("Dog", 2, 1, false, true, 100, 10, 50, block);
        Target("Carrot", 3, 0, true, true, 1, 0, 0, block);
        Target("Bear", 4, 1, false, false, 200, 15, 50, block);
    }

    /// <summary>
    /// The target root carries the tracking components and the handler, and its child model holds
    /// Animator, Collider, Player and the health bar; place times 10 sets x, so Dog starts at (20,
    /// 0, 0).
    /// </summary>
    static void Target(string name, int place, int animalClass, bool food, bool free, int health, int strength, int dexterity, GameObject activateBlock)
    {
        var target = Make(name);
        target.transform.localPosition = new Vector3(place * 10, 0, 0);
        target.AddComponent<ImageTargetBehaviour>();
        target.AddComponent<MeshRenderer>();
        target.AddComponent<MeshFilter>();
        target.AddComponent<TurnOffBehaviour>();
        target.AddComponent<Activate>();
        var model = Make(name + "Model", target);
        var animator = model.AddComponent<Animator>();
        model.AddComponent<AudioSource>();
        model.AddComponent<Collider>();
        var player = model.AddComponent<Player>();
        player.Health = health;
        player.Strength = strength;
        player.Dexterity = dexterity;
        player.HealthBar = Add<Image>("HealthBar", model);
        player.anAttack = new AnimationClip { name = "attack" };
        player.anEat = new AnimationClip { name = "eat" };
        player.anFriend = new AnimationClip { name = "friend" };
        player.anDie = new AnimationClip { name = "die" };
        // Keyed by state name, so Animator.Play of attack, eat, friend or die calls the matching
        // StateSound's OnStateEnter; the clip is named like wolf_attack.
        foreach (var state in new[] { "attack", "eat", "friend", "die" })
            animator.behaviours[state] = new StateSound { clip = new AudioClip { name = name.ToLowerInvariant() + "_" + state } };
        var mapper = model.AddComponent<DistanceMapper>();
        mapper.animalClass = animalClass;
        mapper.food = food;
        model.AddComponent<AnimatorController>();
        var handler = target.AddComponent<CustomEventHandler>();
        handler.model = model;
        handler.free = free;
        handler.GamePad = !food;
        handler.activateBlock = activateBlock;
    }
}
