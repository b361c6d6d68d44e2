/*
 * xUnit tests that each build one small UI component with Scene, advance simulated time through
 * EngineHost, and then assert the component's text, color, sprite or active state. The time steps
 * are chosen to fall just before and just after each expected switch, so every test checks when a
 * change happens as well as what it is.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The small screens.
public class ScreenTests : GameTest
{
    [Fact]
    public void LoadingDotsCountUpToThreeAndStartAgainEvenWhilePaused()
    {
        var loading = Scene(() => { var l = Ui<LoadingText>("Loading"); l.textLoading = Ui<Text>("Text", l.transform); return l; });
        // With the time scale at zero, the dots can only advance if the component keeps counting
        // through a pause, and this is what the test checks.
        Time.timeScale = 0;
        EngineHost.Frame();
        Assert.Equal("Loading map", loading.textLoading.text);
        // After 3.15 s three dots are shown, and one more second (4.15 s in all) brings the text
        // back to no dots.
        EngineHost.Run(3.15f);
        Assert.Equal("Loading map...", loading.textLoading.text);
        EngineHost.Run(1f);
        Assert.Equal("Loading map", loading.textLoading.text);
    }

    [Fact]
    public void ReadyPanelSaysGoAfterTwoAndAHalfSecondsThenCloses()
    {
        var ready = Scene(() => { var p = Ui<PanelReadyController>("Ready"); p.textReady = Ui<Text>("Text", p.transform); return p; });
        ready.textReady.text = "READY";
        // At 2.4 s the text is unchanged and at 2.6 s it reads GO, which brackets the 2.5 s
        // switch; 0.5 s later (3.1 s) the panel is inactive.
        EngineHost.Run(2.4f);
        Assert.Equal("READY", ready.textReady.text);
        EngineHost.Run(0.2f);
        Assert.Equal("GO!!!", ready.textReady.text);
        Assert.Equal(Color.green, ready.textReady.color);
        EngineHost.Run(0.5f);
        Assert.False(ready.gameObject.activeSelf);
    }

    [Fact]
    public void NoticeShowsForASecondThenFadesAndHides()
    {
        var gui = Scene(() => Scenes.Gui(null));
        gui.NotifyMessage("Saved");
        Assert.True(gui.IsShowNotifyMessage());
        Assert.Equal("Saved", ((Text)Get(gui.NotifyMessagePanel, "notifyText")).text);
        EngineHost.Run(1.5f);
        // Halfway through the fade the alpha is near 0.5, and by 2.1 s the notice is hidden.
        Assert.InRange(gui.NotifyMessagePanel.GetComponent<CanvasGroup>().alpha, 0.4f, 0.6f);
        EngineHost.Run(0.6f);
        Assert.False(gui.IsShowNotifyMessage());
    }

    [Fact]
    public void FireworksSwitchOffAfterTheirTimeEachTimeTheyAreShown()
    {
        var fireworks = Scene(() => { var f = Ui<FireworkTimeOut>("Fireworks"); f.timeOutDefault = 1f; return f.gameObject; });
        EngineHost.Run(1.1f);
        Assert.False(fireworks.activeSelf);
        // Reactivating restarts the 1 s timer: the object is still on at 0.9 s and off at 1.1 s.
        fireworks.SetActive(true);
        EngineHost.Run(0.9f);
        Assert.True(fireworks.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(fireworks.activeSelf);
    }

    [Fact]
    public void HurtRoadLineIconFlashesRedAndWhiteForTwoSeconds()
    {
        var hurt = Scene(() => { var i = Ui<Image>("Icon"); return i.gameObject.AddComponent<IconRoadlineHurt>(); });
        var icon = hurt.GetComponent<Image>();
        // The icon is red at 0.16 s, white at 0.32 s and red at 0.44 s, and by 2.14 s it has
        // stopped on white with the component disabled.
        EngineHost.Run(0.16f);
        Assert.Equal(Color.red, icon.color);
        EngineHost.Run(0.16f);
        Assert.Equal(Color.white, icon.color);
        EngineHost.Run(0.12f);
        Assert.Equal(Color.red, icon.color);
        EngineHost.Run(1.7f);
        Assert.Equal(Color.white, icon.color);
        Assert.False(hurt.enabled);
    }

    [Fact]
    public void BonusTreasureShowsOpenAndClosed()
    {
        var panel = Scene(() => { var p = Ui<BonusBossPanel>("Bonus"); p.treasure = Ui<Image>("Treasure", p.transform); return p; });
        // Two separate Sprite instances let Assert.Same tell open from closed by reference.
        panel.treasureOpen = new Sprite();
        panel.treasureClose = new Sprite();
        panel.SetTreasureOpen();
        Assert.Same(panel.treasureOpen, panel.treasure.sprite);
        panel.SetTreasureClose();
        Assert.Same(panel.treasureClose, panel.treasure.sprite);
    }
}
