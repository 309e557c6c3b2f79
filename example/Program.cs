/*
 * Runs the game's screens with no engine loop of their own. Main picks a scenario by its first
 * argument. Each builder adds the components a screen's fields expect, then calls Frames and
 * prints what the screen shows and what a tap did. Add runs a component's Awake at once, so fields
 * set after Add are in place for Start, which only the first frame runs. The public builders and
 * printers (UpdateGameScene, UpdateOsScene, Healer, Target, Friends, InvitePopup, Slot, Page,
 * Items, Errors) also serve the tests, which assert the values these scenarios print.
 */
using BravelandOnline;
using BravelandOnline.Core;
using LitJson;
using PPTech;
using UnityEngine;
using static CreatureStackEffectIndication;
using static CreatureStackEffectType;
using static System.Console;

// Plays the engine's part for each scene, as README.md says; the tests build their scenes here too.
public static class Program {
    public static void Main(string[] args) {
        // Each run gets a fresh temporary save folder, so Player.json and error files from earlier
        // runs are not seen; Crash replaces it with a fixed folder.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // With no argument, args[0] throws; an unknown scenario name matches no case and does
        // nothing.
        switch (args[0]) {
            case "pickers": Pickers(); break;
            case "update_game": UpdateGame(args[1..]); break;
            case "update_os": UpdateOs(); break;
            case "crash": Crash(args[1..]); break;
            case "battle": Battle(args[1..]); break;
            case "invite": Invite(args[1..]); break;
        }
    }

    // Until no coroutine or Start is left.
    public static void Frames() {
        // RunFrame turns false once no Start or coroutine is left. The 5000 cap ends a loop whose
        // coroutine waits on a task that never finishes. The 1 ms sleep gives background tasks,
        // such as HTTP posts and VK pages, time to complete between frames.
        for (int i = 0; MonoBehaviour.RunFrame() && i < 5000; i++) Thread.Sleep(1);
    }

    // A tap, which the framework passes on while the button is enabled.
    public static void Tap(PPButtonBase button) {
        // A disabled button is skipped, but the frames still run, so work already under way still
        // finishes.
        if (button.IsEnabled) button.Tap(button);
        Frames();
    }

    /// <summary>
    /// With no GameObject each component gets its own; passing go puts components together so
    /// GetComponent finds them from one another.
    /// </summary>
    static T Add<T>(GameObject go = null) where T : Component, new() => (go ?? new GameObject()).AddComponent<T>();

    static void Pickers() {
        WriteLine(Items<int>(new AmuletKindSelectAttribute().FillItems));
        WriteLine(Items<int>(new DuelLeagueSelectAttribute().FillItems));
        WriteLine(Items<string>(new ImmunitiesListAttribute().FillItems));
        WriteLine(Items<string>(new CreatureSwfSelectAttribute().FillItems));
        // The arena picker reads the scenes folder relative to the working directory, so it is
        // listed only when that folder exists.
        if (Directory.Exists("Assets/Scenes/Campaign")) WriteLine(Items<string>(new BattleArenaAttribute().FillItems));
    }

    public static string Items<T>(Action<List<KeyValuePair<T, string>>> fill) {
        var items = new List<KeyValuePair<T, string>>();
        fill(items);
        // fill.Target is the attribute the method group was bound to, and a KeyValuePair prints as
        // "[key, value]", so the result reads like "AmuletKindSelectAttribute: [0, Health], [1,
        // Attack]".
        return fill.Target.GetType().Name + ": " + string.Join(", ", items);
    }

    static T Screen<T>(string scene, float aspect) where T : MonoBehaviour, new() {
        // LoadLevel only marks the loading overlay shown and records the scene name, so the
        // camera, a 1024 by 768 background and the screen are added here by hand.
        Loader.LoadLevel(scene);
        var camera = Add<Camera>();
        camera.aspect = aspect;
        Add<PPBackgroundArea>(camera.gameObject).size = new Vector2(1024, 768);
        // The screen sits on the camera's GameObject, so screen.GetComponent<PPBackgroundArea>()
        // finds the background added just before.
        return Add<T>(camera.gameObject);
    }

    public static UpdateGameScreen UpdateGameScene(UpdateGameScreenStatus status, float aspect) {
        // The status is static and is set before the screen exists, so the screen's Awake and
        // Start already see it.
        UpdateGameScreen.status = status;
        var screen = Screen<UpdateGameScreen>(UpdateGameScreen.sceneName, aspect);
        screen.background = screen.GetComponent<PPBackgroundArea>();
        screen.versionLabel = Add<PPTextMesh>();
        screen.label = Add<PPTextMesh>();
        screen.button = Add<PPButtonBase>();
        screen.buttonLabel = Add<PPTextMesh>();
        Frames();
        return screen;
    }

    static void UpdateGame(string[] args) {
        if (args.Contains("--offline")) Application.internetReachability = NetworkReachability.NotReachable;
        // Enum.Parse throws on a name that is not an UpdateGameScreenStatus; 16 / 9f is a wide
        // screen, against the 4:3 background.
        var s = UpdateGameScene(Enum.Parse<UpdateGameScreenStatus>(args[0]), 16 / 9f);
        WriteLine($"{s.versionLabel.text}\n{s.label.text}\n[{s.buttonLabel.text}]\n{s.background.uvArea} {s.background.backgroundSize}");
        Tap(s.button);
        // openedUrls records each OpenUrl call in order; loadedLevelName is the scene asked for
        // last.
        WriteLine($"tapped: opened [{string.Join(", ", PlatformUtilities.openedUrls)}], scene {Application.loadedLevelName}");
    }

    public static UpdateOsScreen UpdateOsScene() {
        // Loads the player cache and creates the crash manager before the screen, as the game
        // start does.
        LoaderScreen.InitializeGame();
        var screen = Screen<UpdateOsScreen>("update_os", 16 / 9f);
        screen.background = screen.GetComponent<PPBackgroundArea>();
        screen.versionLabel = Add<PPTextMesh>();
        screen.updateLabel = Add<PPTextMesh>();
        screen.updateButton = Add<PPSpriteButton>();
        Frames();
        return screen;
    }

    static void UpdateOs() {
        var s = UpdateOsScene();
        WriteLine($"{s.versionLabel.text}\n{s.updateLabel.text}\nInformOSUpdate = {PlayerPrefs.GetInt("InformOSUpdate")}");
        Tap(s.updateButton);
        WriteLine("tapped: scene " + Application.loadedLevelName);
    }

    /// <summary>
    /// The path is built on each read, so it follows persistentDataPath after Crash or a test
    /// changes it; with serverId 1 the name is Errors-1.log.
    /// </summary>
    public static string ErrorFile => $"{Application.persistentDataPath}/Errors-{GameConfig.serverId}.log";

    static void Crash(string[] args) {
        // A fixed folder outlives the run, so an error file left by a refused send is still there
        // for the next run.
        Application.persistentDataPath = Directory.CreateDirectory(Path.GetTempPath() + "crash-example").FullName;
        // refuse makes the server answer 503; using closes its listener when Crash returns.
        using var server = new GameServer(GameConfig.serverUrl) { refuse = args.Contains("--server-down") };
        LoaderScreen.InitializeGame();
        // Each argument except the flag becomes one logged error; the warning after them is not
        // expected in the reports.
        foreach (var message in args.Except(new[] { "--server-down" })) Debug.LogError(message);
        Debug.LogWarning("a warning");
        // The frames let the report coroutine see its POST finish.
        Frames();
        WriteLine("the server took: " + string.Join("; ", server.reports.Select(Errors)));
        WriteLine("the error file holds: " + (File.Exists(ErrorFile) ? Errors(File.ReadAllText(ErrorFile)) : ""));
    }

    public static string Errors(string lines) {
        // Each non-empty line is one JSON report, and its data.error value is taken, so a body
        // with two lines gives two errors; a line that is not JSON throws.
        return string.Join(", ", lines.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => JsonMapper.ToObject(l)["data"]["error"]));
    }

    public static ActionRangedHealer Healer(float dispelChance, int seed) {
        // The seeded random goes on the BattleScene component, so the same seed gives the same
        // dispel rolls on each run.
        Add<BattleScene>().random = new BattleRandom(seed);
        var healer = Add<ActionRangedHealer>();
        // Damage 5 against Target's health 20 leaves 15 after one hit.
        healer.owner = new CreatureStack { damage = 5 };
        healer.dispelAnimation = Add<AnimationBase>();
        // The tests pass 1 to get a dispel and 0 to get none.
        healer.dispelChance = dispelChance;
        return healer;
    }

    public static FieldTile Target() {
        // Only haste is both Casted and Positive; it is the one effect a dispelling hit removes in
        // the tests.
        return new FieldTile { creature = new CreatureStack { health = 20, effects = {
            new CreatureStackEffect { name = "haste", type = Casted, indication = Positive },
            new CreatureStackEffect { name = "weakness", type = Casted, indication = Negative },
            new CreatureStackEffect { name = "regeneration", type = NotCasted, indication = Positive },
        } } };
    }

    static void Battle(string[] args) {
        // The defaults are chance 0.5 and seed 1; float.Parse follows the current culture.
        var healer = Healer(args.Length > 0 ? float.Parse(args[0]) : 0.5f, args.Length > 1 ? int.Parse(args[1]) : 1);
        var target = Target();
        healer.Shoot(target);
        var effects = target.creature.effects.Select(e => e.name);
        WriteLine($"health {target.creature.health}, effects [{string.Join(", ", effects)}], animations {healer.animationSequence.queue.Count}");
    }

    public static void Friends(params string[] names) {
        foreach (var name in names) {
            // Ids are positions in the list as strings, so with an empty list the first friend is
            // "0" and the second "1", even when names repeat.
            var id = VK.friends.Count;
            VK.friends.Add(new VK.User { id = "" + id, name = name, photo100 = name + ".jpg", photo200 = name + "_big.jpg" });
        }
    }

    public static VkInvitePopup InvitePopup() {
        // Saving a VK sign-in kind before Load makes the loaded player a VK player.
        File.WriteAllText(Player.file, JsonMapper.ToJson(new PlayerCache { registerType = RegisterType.VK }));
        Player.current.Load();
        // All of the slot's parts share one GameObject, so they reach each other through
        // GetComponent.
        var slot = Add<VkInvitePopupSlot>();
        var go = slot.gameObject;
        slot.opacityController = Add<PPOpacityController>(go);
        slot.description = Add<PPTextMesh>(go);
        slot.avatarBackground = Add<PPBackgroundArea>(go);
        slot.applyButton = Add<PPButtonBase>(go);
        go.SetActive(false);
        var popup = Add<VkInvitePopup>();
        popup.slotPrototype = slot;
        // Three containers, one for each slot shown on a page; Slot and Page read each container's
        // first child.
        popup.taskContainers = new[] { 0, 1, 2 }.Select(i => new GameObject().transform).ToArray();
        popup.okButton = Add<PPButtonBase>();
        (popup.upButton = Add<PPButtonBase>()).Index = -1;
        (popup.downButton = Add<PPButtonBase>()).Index = 1;
        // Configure runs OnPreConfigure and then OnConfigure; the frames after it let the first
        // page of friends arrive.
        popup.Configure();
        Frames();
        return popup;
    }

    public static VkInvitePopupSlot Slot(VkInvitePopup popup, int container) {
        // Gives null when the container has no child, as on a last page with fewer than three
        // friends.
        return popup.taskContainers[container].children.FirstOrDefault()?.GetComponent<VkInvitePopupSlot>();
    }

    static void Invite(string[] names) {
        Friends(names);
        var popup = InvitePopup();
        WriteLine("opened: " + Page(popup));
        Tap(popup.downButton);
        WriteLine("down: " + Page(popup));
        Tap(popup.upButton);
        WriteLine("up: " + Page(popup));
        // Down and then up return to the first page, so slot 0 holds the first friend, id "0".
        Tap(Slot(popup, 0).applyButton);
        WriteLine("slot tapped: invited ids " + string.Join(", ", VK.invites));
    }

    public static string Page(VkInvitePopup popup) {
        // A slot prints as its text and its avatar URL; an empty container gives null + " " +
        // null, a single space.
        var slots = new[] { 0, 1, 2 }.Select(i => Slot(popup, i)).Select(s => s?.description.text + " " + s?.avatarBackground.material.textures["_MainTex"]);
        return $"[{string.Join(", ", slots)}] up {popup.upButton.IsEnabled}, down {popup.downButton.IsEnabled}";
    }
}
