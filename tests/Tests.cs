/*
 * xUnit tests of the scenes that Program builds. GameTest's constructor runs before each test: it
 * moves to the folder that holds Assets and resets the save folder, the log hook, the crash
 * manager, the retina flag, the offline flag and the VK friends. That state is process-wide, and
 * the crash tests each bind one fixed local URL, so the assembly attribute turns off parallel
 * runs. Each test builds a scene through Program's helpers, taps through Tap and compares the
 * printed values.
 */
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest {
    protected GameTest() {
        // Walks up from the build output folder to the first folder holding Assets, so data files
        // under Assets/Resources load by relative path.
        var root = AppContext.BaseDirectory;
        while (!Directory.Exists(root + "/Assets")) root = Path.GetDirectoryName(root);
        Directory.SetCurrentDirectory(root);
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Application.logMessageReceived = null;
        // Clears the crash manager an earlier test left, so this test's InitializeGame sets up its
        // own.
        CrashManager.current = null;
        PPGraphicsCore.current.isRetina = VK.offline = false;
        VK.friends.Clear();
    }
}

public class PickerTests : GameTest {
    [Fact]
    public void PickersListTheDataFilesAndTheScenes() {
        // Amulet kinds come from the Tables data file as index and name pairs.
        Assert.EndsWith(": [0, Health], [1, Attack]", Items<int>(new AmuletKindSelectAttribute().FillItems));
        Assert.Contains("[1, Серебряная лига]", Items<int>(new DuelLeagueSelectAttribute().FillItems));
        Assert.Contains("[Poison, Poison]", Items<string>(new ImmunitiesListAttribute().FillItems));
        // In an empty temporary folder the arena picker sees only the scene made here; the file
        // battle.forest.night.unity is listed as "forest/night".
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Directory.CreateDirectory("Assets/Scenes/Campaign/a");
        File.WriteAllText("Assets/Scenes/Campaign/a/battle.forest.night.unity", "");
        Assert.EndsWith(": [battle.forest.night, forest/night]", Items<string>(new BattleArenaAttribute().FillItems));
    }
}

public class UpdateScreenTests : GameTest {
    [Fact]
    public void UpdateOpensTheStoreAppElseTheWebPage() {
        var screen = UpdateGameScene(UpdateGameScreenStatus.UpdateAvailable, 1);
        Assert.Equal("v1.0.0", screen.versionLabel.text);
        // The overlay that LoadLevel showed is hidden once the screen has run its frames.
        Assert.False(Loader.current.isShown);
        Tap(screen.button);
        // The store app's URL is tried first. PlatformUtilities.OpenUrl returns false for a URL
        // that does not start with http, so the web page is opened after it.
        Assert.Equal(new[] { "market://details?id=", "https://play.google.com/store/apps/details?id=" }.Select(u => u + GameConfig.appId), PlatformUtilities.openedUrls);
    }

    [Theory]
    [InlineData(UpdateGameScreenStatus.ServerMaintenance, true, "TechIssues")]
    [InlineData(UpdateGameScreenStatus.ExceededOffline, false, "OfflineGame")]
    [InlineData(UpdateGameScreenStatus.ConnectionFailed, false, "CantConnect")]
    [InlineData(UpdateGameScreenStatus.ConnectionFailed, true, "CantConnect2")]
    public void OtherStatusesShowTheirMessageAndRestart(UpdateGameScreenStatus status, bool online, string message) {
        // For ConnectionFailed, reachability picks between CantConnect and CantConnect2.
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        var screen = UpdateGameScene(status, 1);
        Assert.Equal(Localization.GetMessage("UpdateGameScreen." + message), screen.label.text);
        Assert.Equal(Localization.GetMessage("UpdateGameScreen.Again"), screen.buttonLabel.text);
        Tap(screen.button);
        Assert.Equal("loader", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(2, "0 0.167 1 0.667 22 12")]
    [InlineData(1, "0.125 0 0.75 1 12 12")]
    public void BackgroundIsCroppedToTheScreen(float aspect, string crop) {
        // The expected values fit a centred crop of the 4:3 image. At aspect 2 the visible height
        // is (4/3)/2 ≈ 0.667, leaving (1 − 0.667)/2 ≈ 0.167 at each edge. At aspect 1 the visible
        // width is 0.75, leaving 0.125 at each side.
        var b = UpdateGameScene(UpdateGameScreenStatus.UpdateAvailable, aspect).background;
        var values = new[] { b.uvArea.x, b.uvArea.y, b.uvArea.width, b.uvArea.height, b.backgroundSize.x, b.backgroundSize.y };
        // Rounding to three places turns a value like 0.16666 into 0.167.
        Assert.Equal(crop, string.Join(" ", values.Select(v => MathF.Round(v, 3))));
    }

    [Fact]
    public void UpdateOsShowsTheNoticeOnceThenLoads() {
        var screen = UpdateOsScene();
        Assert.Contains("4.1", screen.updateLabel.text);
        // The screen stores 1 under InformOSUpdate while showing the notice.
        Assert.Equal(1, PlayerPrefs.GetInt("InformOSUpdate"));
        Tap(screen.updateButton);
        Assert.Equal("loader", Application.loadedLevelName);
    }
}

public class CrashTests : GameTest, IDisposable {
    /// <summary>
    /// Field initializers run before GameTest's constructor, so the listener is up first. The
    /// constructor body below runs after the reset, with the fresh save folder.
    /// </summary>
    readonly GameServer server = new(GameConfig.serverUrl);

    public CrashTests() => LoaderScreen.InitializeGame();

    /// <summary>
    /// Closing the listener frees the fixed URL for the next test.
    /// </summary>
    public void Dispose() => server.Dispose();

    [Fact]
    public void AnErrorReachesTheServerWithTheUsersId() {
        Player.current.cache.userId = "u1";
        Debug.LogError("boom");
        Frames();
        // Assert.Single requires exactly one POST, and its JSON carries the player's id beside the
        // error.
        var line = LitJson.JsonMapper.ToObject(Assert.Single(server.reports));
        Assert.Equal("u1 boom", line["userId"] + " " + line["data"]["error"]);
        // A send the server accepts leaves no error file behind.
        Assert.False(File.Exists(ErrorFile));
    }

    [Fact]
    public void WarningsAndEmptyReportsAreNotSentAndAReportDuringASendGoesOutAfterIt() {
        Debug.LogWarning("careful");
        // The warning and the empty JObject produce no POST.
        CrashManager.current.Report(new JObject());
        Debug.LogError("first");
        Debug.LogError("second");
        Frames();
        // "second" is logged before any frame, while "first" is still being sent, and it arrives
        // as its own later report.
        Assert.Equal(new[] { "first", "second" }, server.reports.Select(Errors));
    }

    [Fact]
    public void ARefusedSendKeepsTheReportsForTheNextSend() {
        server.refuse = true;
        Debug.LogError("refused");
        Frames();
        // After a 503, the report is kept in the error file.
        Assert.Contains("refused", File.ReadAllText(ErrorFile));
        server.refuse = false;
        Debug.LogError("next");
        Frames();
        // The kept report goes out in the same single POST as the next error, and the file is then
        // removed.
        Assert.Contains("refused", Assert.Single(server.reports));
        Assert.False(File.Exists(ErrorFile));
    }
}

public class BattleTests : GameTest {
    [Fact]
    public void AHitStripsThePositiveCastEffectsAndQueuesTheDispel() {
        // Chance 1 with seed 1 gives a dispel.
        var healer = Healer(1, 1);
        var target = Target();
        healer.Shoot(target);
        // 20 health minus the owner's 5 damage.
        Assert.Equal(15, target.creature.health);
        Assert.Equal("weakness regeneration", string.Join(" ", target.creature.effects.Select(e => e.name)));
        var (animation, from, to) = Assert.Single(healer.animationSequence.queue);
        // The queued animation is a live copy made from dispelAnimation, not that object itself,
        // and it runs from the owner to the target tile.
        Assert.True(animation && animation != healer.dispelAnimation && from == healer.owner && to == target);
    }

    [Theory]
    [InlineData("roll above chance")]
    [InlineData("killed")]
    [InlineData("empty tile")]
    [InlineData("nothing to strip")]
    public void NoDispel(string scenario) {
        // Chance 0 makes every roll miss.
        var healer = Healer(scenario == "roll above chance" ? 0 : 1, 1);
        var target = Target();
        // Health 5 against damage 5 leaves 0, a dead stack.
        if (scenario == "killed") target.creature.health = 5;
        if (scenario == "empty tile") target.creature = null;
        // Removing index 0 removes haste, the only effect that is both Positive and Casted.
        if (scenario == "nothing to strip") target.creature.effects.RemoveAt(0);
        // On an empty tile both counts are null, so the assertion still holds.
        var effects = target.creature?.effects.Count;
        healer.Shoot(target);
        Assert.Equal(effects, target.creature?.effects.Count);
        Assert.Empty(healer.animationSequence.queue);
    }
}

public class InviteTests : GameTest {
    static VkInvitePopup Open(string friends) {
        // GameTest cleared VK.friends, so these names get ids "0", "1" and so on.
        Friends(friends.Split(','));
        return InvitePopup();
    }

    [Fact]
    public void APageShowsThreeFriendsWithTheirAvatars() {
        // Four friends at three per page: the first page has no page above it but has one below.
        Assert.Equal("[A A.jpg, B B.jpg, C C.jpg] up False, down True", Page(Open("A,B,C,D")));
    }

    [Theory]
    [InlineData("A,B,C,D", "[D D.jpg,  ,  ] up True, down False")]
    [InlineData("A,B,C", "[A A.jpg, B B.jpg, C C.jpg] up False, down False")]
    public void DownIsDisabledOnTheLastPage(string friends, string page) {
        var popup = Open(friends);
        Tap(popup.downButton);
        Assert.Equal(page, Page(popup));
    }

    [Fact]
    public void ARetinaScreenTakesTheLargeAvatar() {
        // On a retina screen the slot shows photo200, the _big avatar.
        PPGraphicsCore.current.isRetina = true;
        Assert.StartsWith("[A A_big.jpg,", Page(Open("A")));
    }

    [Fact]
    public void AFailedRequestClosesTheLoadingPopupAndKeepsTheSlots() {
        var popup = Open("A,B,C,D");
        // Offline is set after the first page has loaded, so only the next page's request fails,
        // with an IOException.
        VK.offline = true;
        Tap(popup.downButton);
        // The closed loading popup is gone from the live objects, so FindObjectOfType no longer
        // finds it.
        Assert.Null(UnityEngine.Object.FindObjectOfType<LoadingPopup>());
        Assert.StartsWith("[A A.jpg, B B.jpg, C C.jpg]", Page(popup));
    }

    [Fact]
    public void ASlotsTapInvitesThatFriend() {
        // B was added second, so its id is "1".
        Tap(Slot(Open("A,B"), 1).applyButton);
        Assert.Equal("1", Assert.Single(VK.invites));
    }
}
