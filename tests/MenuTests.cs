/*
 * Checks the main menu, intro, world map, level select, hidden admin unlock, revive flow and game
 * scene. Some tests load scenes registered by Scenes.Register through SceneManager.LoadScene and
 * Loaded(). Others build objects by hand with Scene(...) and the Scenes builders. Progress, golds
 * and admin are set through LWDataManager before a scene is built or loaded, because the screens
 * read them when they start. PlayerLevel is public, so it can build the same minimal game level
 * elsewhere.
 */
using System.Linq;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The menus and the single-player level's screens.
public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the first ConfirmBox's private message text. Use it only while a box is open, because
    /// Get throws on a null target.
    /// </summary>
    static string BoxMessage() => ((Text)Get(Object.FindObjectOfType<ConfirmBox>(), "messageText")).text;

    // A level as the game scene holds it: the GUI with the revive and lose panels, a checkpoint, the player.
    public static CharacterBehaviorOnline PlayerLevel(Vector3 playerAt)
    {
        // The revive panel starts hidden with its countdown text and three buttons, and is
        // registered on the GUI along with the hidden lose and bonus-boss panels. The checkpoint
        // at x=-5 is where a gold revive puts the player.
        var gui = Scenes.Gui(null);
        var revive = Ui<ExtraLiveController>("ExtraLive", gui.transform, false);
        revive.timeText = Ui<Text>("Time", revive.transform);
        revive.goldButton = Scenes.MakeButton("Gold", revive.transform);
        revive.videoButton = Scenes.MakeButton("Video", revive.transform);
        revive.facebookButton = Scenes.MakeButton("Facebook", revive.transform);
        gui.ExtraLivePanel = revive.gameObject;
        gui.LosePanel = Make("Lose", gui.transform, false);
        gui.BonusBossPanel = Make("BonusBoss", gui.transform, false);
        Make("CheckPoint").AddComponent<CheckPoint>().transform.position = new Vector3(-5, 0, 0);
        // The player gets the "Player" tag and layer, and its controller, health and collider are
        // added before CharacterBehaviorOnline.
        var player = Make("Player");
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        player.transform.position = playerAt;
        player.AddComponent<CorgiController>();
        player.AddComponent<Health>();
        player.AddComponent<BoxCollider2D>();
        return player.AddComponent<CharacterBehaviorOnline>();
    }

    /// <summary>
    /// On first play a tap opens Intro and clears the first-play flag. Escape asks to quit, and Yes
    /// only sets QuitRequested, so the menu keeps running. A later tap goes straight to Level.
    /// </summary>
    [Fact]
    public void MainMenuTapOpensIntroOnFirstPlayThenLevelAndEscapeQuits()
    {
        SceneManager.LoadScene("MainMenu");
        Assert.Equal("MainMenu", Loaded());
        GameObject.Find("TapToPlay").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Intro", Loaded());
        Assert.False(LWDataManager.IsFirstPlay());

        SceneManager.LoadScene("MainMenu");
        Loaded();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal("Do you want to quit?", BoxMessage());
        Object.FindObjectOfType<ConfirmBox>().OnClickYes();
        Assert.True(EngineHost.QuitRequested);

        GameObject.Find("TapToPlay").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Level", Loaded());
    }

    /// <summary>
    /// A tap in the first frame leaves intros[0] hidden, while a tap after a second shows it.
    /// intros[1] follows 2.1s later, and Level loads 2.1s after that.
    /// </summary>
    [Fact]
    public void IntroAdvancesOnTapAfterASecondOrAfterTwoSecondsThenOpensLevel()
    {
        var intro = Scene(Scenes.Intro);
        EngineHost.Frame();
        EngineHost.Tap();
        EngineHost.Frame();
        Assert.False(intro.intros[0].activeSelf);
        EngineHost.Run(1f);
        EngineHost.Tap();
        EngineHost.Frame();
        Assert.True(intro.intros[0].activeSelf);
        EngineHost.Run(2.1f);
        Assert.True(intro.intros[1].activeSelf);
        EngineHost.Run(2.1f);
        Assert.Equal("Level", Loaded());
    }

    /// <summary>
    /// The scene is loaded again each time, so the world panel reads the progress set since the
    /// last load.
    /// </summary>
    static WorldPanel OpenLevelScene()
    {
        SceneManager.LoadScene("Level");
        Loaded();
        return Object.FindObjectOfType<WorldPanel>();
    }

    /// <summary>
    /// Calls next or previous, then fires the animation events by hand, so the button state and
    /// clicks are ready for the next page turn.
    /// </summary>
    static void Page(WorldPanel world, bool next)
    {
        if (next) world.OnClickNext(); else world.OnClickPrev();
        // The page animation's events.
        world.UpdateButtonState();
        world.EnableClick();
    }

    /// <summary>
    /// With no stones the counter reads 0/30, and Next only shows a notice for about two seconds.
    /// Seven wins in land 0 give 21, past the 20 needed, so paging to Desert and back to Jungle
    /// works. Admin shows 45/30, opens on the selected land 1, pages to Castle and then shows
    /// coming soon.
    /// </summary>
    [Fact]
    public void WorldMapPagesOnlyAsStonesAllowAndShowsItsNotices()
    {
        var world = OpenLevelScene();
        Assert.Equal("0/30", world.CollectedText.text);
        Assert.Equal("Collect 20", world.CollectStartRequire.text);
        world.OnClickNext();
        Assert.True(world.notifyImage.gameObject.activeSelf);
        EngineHost.Run(2.1f);
        Assert.False(world.notifyImage.gameObject.activeSelf);

        for (int level = 0; level < 7; level++) LWDataManager.WinLevel(0, level);
        world = OpenLevelScene();
        Assert.Equal("21/30", world.CollectedText.text);
        Page(world, true);
        Assert.Equal("Desert", world.LevelName.text);
        Assert.True(world.listLand[1].gameObject.activeSelf);
        Assert.False(world.listLand[0].gameObject.activeSelf);
        Page(world, false);
        Assert.Equal("Jungle", world.LevelName.text);

        LWDataManager.SetAdmin();
        LWDataManager.SetCurrentSelect(1, 0);
        world = OpenLevelScene();
        Assert.Equal("45/30", world.CollectedText.text);
        Assert.Equal(new[] { false, true, false }, world.listLand.Select(l => l.gameObject.activeSelf));
        Page(world, true);
        Assert.Equal("Castle", world.LevelName.text);
        world.OnClickNext();
        Assert.True(world.comingSoonImage.gameObject.activeSelf);
    }

    /// <summary>
    /// Activating land 1 keeps it active only if the first land's stones suffice. Six wins fall
    /// short, while seven give 21, over the 20 the map asks for.
    /// </summary>
    [Theory]
    [InlineData(6, false)]
    [InlineData(7, true)]
    public void AWorldShowsOnlyWhenThePreviousWorldsStonesSuffice(int levelsWon, bool shown)
    {
        for (int level = 0; level < levelsWon; level++) LWDataManager.WinLevel(0, level);
        var land = Scene(() => { var l = Ui<LandPanel>("Land1", null, false); l.landNo = 1; return l; });
        land.gameObject.SetActive(true);
        Assert.Equal(shown, land.gameObject.activeSelf);
    }

    /// <summary>
    /// With level 0-0 won and boss 0-1 passed, button 1's stones are tinted black while button 0's
    /// are white. Button 1 is playable and animated as the current level; button 2 is locked.
    /// Button 1 shows the open treasure. Clicking it opens the level panel with that sprite and
    /// selects "0-1".
    /// </summary>
    [Fact]
    public void LevelButtonsShowStonesReachTreasureAndCurrentLevel()
    {
        LWDataManager.WinLevel(0, 0);
        LWDataManager.SetPassedBossLevel(0, 1);
        var open = new Sprite();
        var scene = Scene(Scenes.Level);
        var buttons = Object.FindObjectsOfType<LevelButton>(true);
        buttons[1].isBoss = true;
        buttons[1].treasureOpen = open;
        EngineHost.Frame();
        var stones = (Image[])Get(buttons[1], "magicStone");
        Assert.Equal(Color.black.r, stones[0].color.r);
        Assert.Equal(Color.white, ((Image[])Get(buttons[0], "magicStone"))[0].color);
        Assert.True(buttons[1].GetComponent<Button>().interactable);
        Assert.False(buttons[2].GetComponent<Button>().interactable);
        Assert.True(buttons[1].GetComponent<Animator>().enabled);
        Assert.False(buttons[0].GetComponent<Animator>().enabled);
        Assert.Same(open, buttons[1].GetComponent<Image>().sprite);

        buttons[1].GetComponent<Button>().onClick.Invoke();
        Assert.True(scene.levelPanel.gameObject.activeSelf);
        Assert.Same(open, scene.levelPanel.starBackground.sprite);
        Assert.Equal("0-1", LWDataManager.GetCurrentSelect());
    }

    /// <summary>
    /// Level index 4 of land 1 is shown as "Plant - 5", with its third stone visible. Play loads
    /// the map scene "Map1-4".
    /// </summary>
    [Fact]
    public void LevelPanelShowsTheLevelAndPlayOpensItsMap()
    {
        LWDataManager.WinLevel(1, 4);
        var panel = Scene(Scenes.Level).levelPanel;
        panel.ShowPanel(1, 4, null);
        Assert.Equal("Plant - 5", panel.LevelText.text);
        Assert.True(((Image[])Get(panel, "magicStone"))[2].gameObject.activeSelf);
        Assert.Same(panel.starBackgroundSprite, panel.starBackground.sprite);
        panel.OnClickPlay();
        Assert.Equal("Map1-4", Loaded());
    }

    [Fact]
    public void LevelSceneBackEscapeNoticesAdminAndSignIn()
    {
        var scene = Scene(Scenes.Level);
        EngineHost.Frame();
        scene.levelPanel.gameObject.SetActive(true);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.False(scene.levelPanel.gameObject.activeSelf);

        var notify = GUIManager.Instance.NotifyMessagePanel;
        scene.ShowCommingSoon();
        Assert.Equal("Comming Soon!", ((Text)Get(notify, "notifyText")).text);
        EngineHost.Run(2.1f);
        scene.OpenArchivement();
        Assert.Equal("Please Check network connect", ((Text)Get(notify, "notifyText")).text);

        for (int i = 0; i < 10; i++) scene.ClickUnlock("first");
        for (int i = 0; i < 13; i++) scene.ClickUnlock("second");
        for (int i = 0; i < 14; i++) scene.ClickUnlock("third");
        Assert.False(LWDataManager.IsAdmin());
        scene.ClickUnlock("third");
        Assert.True(LWDataManager.IsAdmin());
        Assert.Equal(100000, LWDataManager.GetGolds());

        scene.OnClickBack();
        Assert.Equal("MainMenu", Loaded());
    }

    /// <summary>
    /// Without the "first" taps, the "second" count stays 0, so the "third" taps unlock nothing.
    /// </summary>
    [Fact]
    public void HiddenAdminTapsMustComeInOrder()
    {
        var scene = Scene(Scenes.Level);
        for (int i = 0; i < 13; i++) scene.ClickUnlock("second");
        for (int i = 0; i < 15; i++) scene.ClickUnlock("third");
        Assert.Equal(0, scene.second);
        Assert.False(LWDataManager.IsAdmin());
    }

    /// <summary>
    /// With no golds and no ad, the revive panel's gold and video buttons are disabled. The
    /// countdown shows 5 after a frame. The lose panel is still hidden at 4.4s and shown by 4.6s,
    /// and the revive panel closes.
    /// </summary>
    [Fact]
    public void DeathOpensTheReviveCountdownWhichEndsInTheLoseScreen()
    {
        var player = Scene(() => PlayerLevel(Vector3.zero));
        EngineHost.Frame();
        player.GetComponent<Health>().Damage(100, null);
        var revive = Object.FindObjectOfType<ExtraLiveController>();
        Assert.NotNull(revive);
        Assert.False(revive.goldButton.interactable);
        Assert.False(revive.videoButton.interactable);
        EngineHost.Frame();
        Assert.Equal("5", revive.timeText.text);
        EngineHost.Run(4.4f);
        Assert.False(GUIManager.Instance.LosePanel.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(GUIManager.Instance.LosePanel.activeSelf);
        Assert.False(revive.gameObject.activeSelf);
    }

    /// <summary>
    /// With no ad, the video button only opens a box, and the countdown stays at 5 for 3s while it
    /// is open. After OK, an invite and 3s more bring it to 2. A gold revive takes 100 of 150 and
    /// moves the player from x=3 to the checkpoint at -5. A second death with 50 left gets a
    /// refusal and stays dead.
    /// </summary>
    [Fact]
    public void ReviveWithGoldsOrRefusedVideoAndInvite()
    {
        LWDataManager.SetGolds(150);
        var player = Scene(() => PlayerLevel(new Vector3(3, 0, 0)));
        EngineHost.Frame();
        player.GetComponent<Health>().Damage(100, null);
        var revive = Object.FindObjectOfType<ExtraLiveController>();
        Assert.True(revive.goldButton.interactable);
        EngineHost.Frame();

        revive.OnClickExtraVideo();
        Assert.Equal("No video is available now.", BoxMessage());
        EngineHost.Run(3f);
        Assert.Equal("5", revive.timeText.text);
        Object.FindObjectOfType<ConfirmBox>().OnClickOk();
        revive.OnClickInviteFacebook();
        EngineHost.Run(3f);
        Assert.True(revive.gameObject.activeSelf);
        Assert.Equal("2", revive.timeText.text);

        revive.OnClickExtraGold();
        Assert.Equal(50, LWDataManager.GetGolds());
        Assert.False(player.BehaviorState.IsDead);
        Assert.Equal(-5f, player.transform.position.x);
        Assert.False(revive.gameObject.activeSelf);

        player.GetComponent<Health>().Damage(100, null);
        revive.OnClickExtraGold();
        Assert.Equal("You are not enough Golds", BoxMessage());
        Assert.True(player.BehaviorState.IsDead);

        // A ready video that fails to show: once its message is closed the countdown ends in the lose screen.
        Object.FindObjectOfType<ConfirmBox>().OnClickOk();
        EngineHost.AdReady = true;
        revive.OnClickExtraVideo();
        Assert.Equal("Sorry, no video is available now.", BoxMessage());
        Object.FindObjectOfType<ConfirmBox>().OnClickOk();
        EngineHost.Run(5f);
        Assert.True(GUIManager.Instance.LosePanel.activeSelf);
    }

    /// <summary>
    /// Building the controller creates an AdmobAds object. A win with land 0 and level index 3
    /// marks level 0-4 passed and sets the process to "0-4". BackToLevel loads Level.
    /// </summary>
    [Fact]
    public void GameSceneRequestsAnAdSavesAWinAndGoesBack()
    {
        Context.StaticContext.landSelected = 0;
        Context.StaticContext.levelSelected = 3;
        var game = Scene(() => Make("Game").AddComponent<GameSceneController>());
        Assert.NotNull(Object.FindObjectOfType<AdmobAds>());
        game.EndGameWin();
        Assert.True(LWDataManager.PassedLevel(0, 4));
        Assert.Equal("0-4", LWDataManager.GetCurrentProcess());
        game.BackToLevel();
        Assert.Equal("Level", Loaded());
    }
}
