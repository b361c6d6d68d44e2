// The engine's part for the menus: builds the objects the MainMenu, Intro and Level scenes hold
// (scenes are not written; art is blank), as Unity would load them, wired as the inspector would.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;

public static class Scenes
{
    /// <summary>
    /// Each builder is stored under a scene name, and the ConfirmBox prefab is added under the same
    /// path ConfirmBox.Setup passes to Resources.Load.
    /// </summary>
    public static void Register()
    {
        EngineHost.SceneBuilders["MainMenu"] = () => MainMenu();
        EngineHost.SceneBuilders["Intro"] = () => Intro();
        EngineHost.SceneBuilders["Level"] = () => Level();
        EngineHost.AddResource("Valrerel/Prefabs/Boxs/ConfirmBox", ConfirmBoxPrefab());
    }

    /// <summary>
    /// A null parent leaves the object at the root, and active false builds it hidden, as the
    /// panels a controller turns on later are.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each UI element gets its own GameObject with the given name, so GameObject.Find by that name
    /// reaches it, as Program does with "TapToPlay" and "Level0".
    /// </summary>
    public static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    // Sets a field the inspector would fill, private [SerializeField] ones too.
    public static T Set<T>(T target, string field, object value)
    {
        // The field is looked up by name on the runtime type, including non-public instance
        // fields. If no such field exists, GetField returns null and SetValue throws a
        // NullReferenceException. The target is returned so the call can end a chain, as in
        // Notify.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    public static Button MakeButton(string name, Transform parent)
    {
        var button = Ui<Button>(name, parent);
        // The added Image becomes the button's target graphic, the one its colour transitions
        // tint.
        button.targetGraphic = button.gameObject.AddComponent<Image>();
        return button;
    }

    public static Image[] Images(string name, Transform parent, int count)
    {
        var images = new Image[count];
        // Names are the prefix plus the index, so Images("Stone", t, 3) gives Stone0, Stone1 and
        // Stone2.
        for (int i = 0; i < count; i++) images[i] = Ui<Image>(name + i, parent);
        return images;
    }

    public static GameObject ConfirmBoxPrefab()
    {
        var root = EngineHost.MakePrefab(new GameObject("ConfirmBox"));
        var box = root.AddComponent<ConfirmBox>();
        // Fills the five serialized fields that ConfirmBox.Show reads. Yes, No and Ok are bare
        // objects with no Button, so their answers come only from calling OnClickYes, OnClickNo or
        // OnClickOk.
        Set(box, "messageText", Ui<Text>("Message", root.transform));
        Set(box, "yesButton", Make("Yes", root.transform));
        Set(box, "noButton", Make("No", root.transform));
        Set(box, "okButton", Make("Ok", root.transform));
        Set(box, "okText", Ui<Text>("OkText", root.transform));
        return root;
    }

    public static NotifyMessage Notify(Transform parent)
    {
        // The panel starts inactive, gets a CanvasGroup beside it, and has its text child wired
        // into the private notifyText field.
        var notify = Ui<NotifyMessage>("NotifyMessage", parent, false);
        notify.gameObject.AddComponent<CanvasGroup>();
        return Set(notify, "notifyText", Ui<Text>("Text", notify.transform));
    }

    public static GUIManager Gui(Transform parent)
    {
        // Gives the GUIManager its golds text, axes text and notify panel as children; Level
        // builds it before anything else in that scene.
        var gui = Ui<GUIManager>("GUIManager", parent);
        gui.GoldsText = Ui<Text>("Golds", gui.transform);
        gui.AxesText = Ui<Text>("Axes", gui.transform);
        gui.NotifyMessagePanel = Notify(gui.transform);
        return gui;
    }

    public static MainMenuScene MainMenu()
    {
        var canvas = Make("MainMenu");
        var scene = Ui<MainMenuScene>("MainMenuScene", canvas.transform);
        scene.fader = Ui<Image>("Fader", canvas.transform, false);
        scene.musicBackground = new AudioClip { name = "menu" };
        // TapToPlay's click goes straight to scene.OnTapToPlay, which Program triggers through
        // onClick.Invoke.
        MakeButton("TapToPlay", canvas.transform).onClick.AddListener(scene.OnTapToPlay);
        return scene;
    }

    public static IntroSceneController Intro()
    {
        var canvas = Make("Intro");
        var intro = Ui<IntroSceneController>("IntroScene", canvas.transform);
        // Both intro pages start inactive, and GameObject.Find returns only active objects, so
        // Program's loop reports only the page being shown at that moment.
        intro.intros = new[] { Make("Intro1", canvas.transform, false), Make("Intro2", canvas.transform, false) };
        intro.fader = Ui<Image>("Fader", canvas.transform, false);
        return intro;
    }

    public static LevelSceneController Level()
    {
        var canvas = Make("Level");
        Gui(canvas.transform);
        var scene = Ui<LevelSceneController>("LevelScene", canvas.transform);
        scene.fader = Ui<Image>("Fader", canvas.transform, false);
        scene.notifyImage = Ui<CanvasGroup>("Notify", canvas.transform, false);
        scene.downloadPanel = Make("DownloadPanel", canvas.transform, false);
        scene.inappPanel = Make("InappPanel", canvas.transform, false);
        scene.loadingPanel = Make("LoadingPanel", canvas.transform, false);

        var world = Ui<WorldPanel>("WorldPanel", canvas.transform);
        world.gameObject.AddComponent<Animator>();
        world.NextButton = MakeButton("Next", world.transform);
        world.PrevButton = MakeButton("Prev", world.transform);
        world.CollectedText = Ui<Text>("Collected", world.transform);
        world.LevelName = Ui<Text>("LevelName", world.transform);
        world.CollectStartRequire = Ui<Text>("CollectRequire", world.transform);
        world.notifyImage = Ui<CanvasGroup>("Locked", world.transform, false);
        world.comingSoonImage = Ui<CanvasGroup>("ComingSoon", world.transform, false);
        // Builds one LandPanel for each entry in Context.StaticContext.listLand, which gives three
        // with the list as set. Each panel starts inactive and learns its index through landNo.
        int lands = Context.StaticContext.listLand.Count;
        world.listLand = new LandPanel[lands];
        for (int land = 0; land < lands; land++)
        {
            world.listLand[land] = Ui<LandPanel>("Land" + land, world.transform, false);
            world.listLand[land].landNo = land;
        }

        var panel = Ui<LevelPanel>("LevelPanel", canvas.transform, false);
        // The level panel shares the scene's fader instead of getting its own.
        panel.fader = scene.fader;
        panel.LevelText = Ui<Text>("LevelText", panel.transform);
        panel.starBackground = Ui<Image>("StarBackground", panel.transform);
        panel.starBackgroundSprite = new Sprite { name = "stars" };
        // magicStone is a private serialized field, so it goes through Set; its three images match
        // the three stones that LWDataManager keeps for each level.
        Set(panel, "magicStone", Images("Stone", panel.transform, 3));
        scene.levelPanel = panel;

        for (int land = 0; land < lands; land++)
        {
            // Every land gets three buttons named Level0 to Level2, labelled 1 to 3, all with the
            // same names in each land.
            for (int level = 0; level < 3; level++)
            {
                var button = MakeButton("Level" + level, world.listLand[land].transform);
                // The Animator is added disabled, so it plays nothing until something enables it.
                button.gameObject.AddComponent<Animator>().enabled = false;
                Ui<Text>("Label", button.transform).text = (level + 1).ToString();
                var levelButton = button.gameObject.AddComponent<LevelButton>();
                levelButton.levelSceneController = scene;
                Set(levelButton, "magicStone", Images("Stone", button.transform, 3));
                // A click reaches this LevelButton's OnLevelClick; Program triggers it for the
                // first button it finds.
                button.onClick.AddListener(levelButton.OnLevelClick);
            }
        }
        return scene;
    }
}
