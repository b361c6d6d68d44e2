/*
 * Builds the lobby scene by hand and checks its behaviour. Lobby() wires the manager, countdown,
 * run-alone box, four player slots, chat managers, gift panel, shop and skin cards, and returns
 * the gift panel. Each test then moves time with EngineHost.Frame and Run, and stands in for other
 * players through PhotonHost. The helpers read private fields by reflection to see texts, prices
 * and which card markers are visible. Golds, owned skins and extra players are set before
 * Scene(Lobby), so the lobby sees them on its first frame.
 */
using System.Collections.Generic;
using System.Linq;
using JK;
using MoreMountains.CorgiEngine;
using Prototype.NetworkLobby;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The lobby's messages, countdown, info panel, shop, skins, chat, gifts and invite box.
public class LobbyTests : GameTest
{
    /// <summary>
    /// Reads the first ConfirmBox's private message text. Call it only after a box has opened: with
    /// no box, FindObjectOfType gives null and Get throws on target.GetType().
    /// </summary>
    static string BoxMessage() => ((Text)Get(Object.FindObjectOfType<ConfirmBox>(), "messageText")).text;
    /// <summary>
    /// Needs a GUI built by Scenes.Gui in the current scene, because the notice panel is reached
    /// through GUIManager.Instance.
    /// </summary>
    static string Notice() => ((Text)Get(GUIManager.Instance.NotifyMessagePanel, "notifyText")).text;
    /// <summary>
    /// Adds T to the object MakePrefab gives back, so fields set on it later belong to the prefab
    /// that the shop and skin managers copy.
    /// </summary>
    static T Prefab<T>(string name) where T : Component => EngineHost.MakePrefab(new GameObject(name)).AddComponent<T>();

    // The lobby scene: golds, notices, the listener; four player slots, countdown, run-alone box;
    // chat, gifts, shop items, skin cards. Gives the hidden gift panel; the rest is found from it.
    static GiftItemPanel Lobby()
    {
        // A plain object used only as the parent of the lobby UI. The listener on the next line
        // sits on its own root, outside the canvas.
        var canvas = Make("Lobby").transform;
        Make("LobbyListener").AddComponent<LobbyListener>();
        Scenes.Gui(canvas);
        // Tests reach the manager through LobbyManager._instance, so the component sets that
        // itself when built.
        var lobby = Ui<LobbyManager>("LobbyManager", canvas);
        // The countdown and run-alone box start hidden. Tests check when they turn on.
        lobby.countdownPanel = Ui<LobbyCountdownPanel>("Countdown", canvas, false);
        // Set returns its target, so calls can be chained, as the gift and shop lines below do.
        Set(lobby.countdownPanel, "UIText", Ui<Text>("Text", lobby.countdownPanel.transform));
        Set(lobby.countdownPanel, "blackImage", Ui<Image>("Black", lobby.countdownPanel.transform));
        lobby.runAloneBox = Ui<PanelRunAloneController>("RunAlone", canvas, false);
        lobby.rpcController = Ui<PhotonView>("Rpc", canvas).gameObject.AddComponent<PhotonRPCController>();
        lobby.players = new LobbyPlayer[4];
        // The skeletons sit at x = 0, 3, 6 and 9. Slot 1 is Bob's, so a gift to Bob ends at
        // (3,0,0) and a gift from Bob starts there.
        for (int i = 0; i < 4; i++)
        {
            lobby.players[i] = Ui<LobbyPlayer>("Player" + i, canvas);
            lobby.players[i].skeletonAnimator = Ui<SkeletonAnimator>("Skeleton", lobby.players[i].transform);
            lobby.players[i].skeletonAnimator.transform.position = new Vector3(3 * i, 0, 0);
        }
        // The chat controller sits on a PhotonView, so PhotonHost.Receive can deliver RpcChat,
        // RpcChatText and RpcGiftItem to chat.photonView.
        var chat = Ui<PhotonView>("Chat", canvas).gameObject.AddComponent<PhotonChatController>();
        chat.playerLobby = lobby.players;
        // Two managers come from the same builder. The generic constraint means ChatTextManager
        // derives from EmoticonManager.
        chat.manager = Chat<EmoticonManager>("Emoticon", lobby.players);
        chat.manager2 = Chat<ChatTextManager>("Text", lobby.players);
        chat.giftManager = Ui<GiftManager>("Gifts", canvas);
        Set(chat.giftManager, "giftPrefabs", new[] { EngineHost.MakePrefab(new GameObject("Heart")) });
        // The gift panel starts hidden. A slot's button, or ShowGiftPanel, opens it.
        var gifts = Ui<GiftItemPanel>("GiftPanel", canvas, false);
        gifts.photonChatController = chat;
        var gift = Ui<GiftItem>("Gift", gifts.transform);
        foreach (var slot in lobby.players)
        {
            slot.giftItemPanel = gifts;
            // The listener is a method bound to the slot itself, not a lambda.
            slot.gameObject.AddComponent<Button>().onClick.AddListener(slot.OnClickPlayer);
        }
        // A gift costs 100. With 150 golds a send leaves 50, while an exact 100 is refused when
        // sending a gift.
        Set(Set(gift, "giftItemPanel", gifts), "goldPrice", Ui<Text>("Price", gift.transform)).price = 100;

        var item = Prefab<LobbyItem>("LobbyItem");
        foreach (var f in new[] { "equipImage", "unEquipImage", "itemImage" }) Set(item, f, Ui<Image>(f, item.transform));
        Set(item, "priceText", Ui<Text>("Price", item.transform));
        var buy = Scenes.MakeButton("Buy", item.transform);
        buy.onClick.AddListener(item.OnClickBuyButton);
        Set(item, "buyButton", buy);
        // Two shop entries: Bullet at 100 and Magnet at 300. With 250 golds the Bullet buy leaves
        // 150, and the Magnet is refused.
        var database = ScriptableObject.CreateInstance<ItemDatabase>();
        database.itemList = new List<ItemData>
        {
            new ItemData { itemType = ItemController.TypeItem.Bullet, Price = 100 },
            new ItemData { itemType = ItemController.TypeItem.Magnet, Price = 300 }
        };
        var shop = Ui<LobbyItemManager>("Shop", canvas);
        // The item container is a RectTransform on the shop object itself, so built items become
        // the shop's children. Item(index) depends on this.
        Set(Set(Set(shop, "lobbyItemPrefab", item), "itemDatabase", database), "itemContainer", shop.gameObject.AddComponent<RectTransform>());

        var card = Prefab<SkinItem>("SkinItem");
        // Each card gets four marker children. Shown() reports which of these are active.
        foreach (var f in new[] { "content", "buy", "owned", "equip" }) Set(card, f, Make(f, card.transform).AddComponent<RectTransform>());
        Set(card, "goldText", Ui<Text>("Gold", card.transform));
        Set(card, "graphic", Ui<SkeletonGraphic>("Graphic", card.transform));
        Set(card, "weapon", Ui<Image>("Weapon", card.transform));
        Set(card, "loginFBButton", Scenes.MakeButton("LoginFB", card.transform));
        card.axeSprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        var skins = Ui<MultiLobbyScene>("Skins", canvas);
        Set(Set(skins, "skinItemPrefab", card), "skinContainer", skins.gameObject.AddComponent<RectTransform>());
        Set(skins, "skins", new List<SkinData>
        {
            new SkinData { SkinName = "hat0", isFree = true },
            new SkinData { SkinName = "hat1", Price = 100 },
            new SkinData { SkinName = "hat2", Price = 500 },
            new SkinData { SkinName = "hat3", isFreeLoginFB = true }
        });
        // Only the gift panel is returned. The chat controller is reached through it, and other
        // parts through FindObjectOfType or LobbyManager._instance.
        return gifts;
    }

    // A chat manager: its icon panel, and a hidden bubble (picture in its first child) over each slot.
    static T Chat<T>(string name, LobbyPlayer[] players) where T : EmoticonManager
    {
        // The manager has no parent, so it lives at the scene root rather than under the canvas.
        var manager = Ui<T>(name + "s", null);
        manager.panel = Make("Panel", manager.transform, false);
        // Three hidden icons, each with an Animator on which the chat test reads the "Disappear"
        // bool.
        manager.icons = Enumerable.Range(0, 3).Select(i => Ui<EmoticonIcon>("Icon", manager.panel.transform, false).gameObject).ToArray();
        foreach (var icon in manager.icons) icon.AddComponent<Animator>();
        // One hidden bubble per slot, in slot order, so emoticons[1] is Bob's bubble. The Image
        // child carries the Animator and the sprite that the tests inspect.
        manager.emoticons = players.Select(p =>
        {
            var bubble = Ui<ChatBoxController>(name, p.transform, false);
            bubble.lobbyPlayer = p;
            Ui<Image>("Picture", bubble.transform).gameObject.AddComponent<Animator>();
            return bubble.gameObject;
        }).ToArray();
        // There are only two animators and two text sprites. Remote indices 2 and -1 fall outside
        // them, and the test expects no bubble for those.
        manager.animators = new[] { new RuntimeAnimatorController(), new RuntimeAnimatorController() };
        manager.texts = new[] { new Sprite(), new Sprite() };
        return manager;
    }

    /// <summary>
    /// Child order follows the database order, so index 0 is the Bullet and index 1 is the Magnet.
    /// </summary>
    static LobbyItem Item(int index) => Object.FindObjectOfType<LobbyItemManager>().transform.GetChild(index).GetComponent<LobbyItem>();
    /// <summary>
    /// Invokes the copied item's own button, as a real click would.
    /// </summary>
    static void Buy(int index) => ((Button)Get(Item(index), "buyButton")).onClick.Invoke();
    /// <summary>
    /// The cards are read from the private _items list. Tests run a frame after building the lobby
    /// before reading it.
    /// </summary>
    static List<SkinItem> Cards() => (List<SkinItem>)Get(Object.FindObjectOfType<MultiLobbyScene>(), "_items");
    /// <summary>
    /// Joins the active markers in a fixed order. An owned skin that is not equipped gives "owned",
    /// and a card with nothing shown gives "".
    /// </summary>
    static string Shown(SkinItem card) =>
        string.Join(",", new[] { "buy", "owned", "equip", "loginFBButton" }.Where(f => ((Component)Get(card, f)).gameObject.activeSelf));

    /// <summary>
    /// A gold message sent before any LobbyListener exists leaves the golds text empty; once a
    /// listener is built, the same message shows "70". After the Level scene loads, the listener is
    /// still found and still turns notice messages into the GUI notice.
    /// </summary>
    [Fact]
    public void TheListenerSubscribesGoldAndNoticeMessagesAndKeepsThemAcrossScenes()
    {
        LWDataManager.SetGolds(70);
        var gui = Scene(() => Scenes.Gui(null));
        LobbyUtil.RaiseMessage(new LobbyMessage.UpdateGoldMessage { Gold = 70 });
        Assert.Equal("", gui.GoldsText.text);
        Scene(() => Make("LobbyListener").AddComponent<LobbyListener>());
        LobbyUtil.RaiseMessage(new LobbyMessage.UpdateGoldMessage { Gold = 70 });
        Assert.Equal("70", gui.GoldsText.text);

        SceneManager.LoadScene("Level");
        Loaded();
        Assert.NotNull(Object.FindObjectOfType<LobbyListener>());
        LobbyUtil.RaiseMessage(new LobbyMessage.NotifyMessage { Notify = "Hello" });
        Assert.True(GUIManager.Instance.IsShowNotifyMessage());
        Assert.Equal("Hello", Notice());
    }

    /// <summary>
    /// Bob joins before the scene is built, so after one frame the slots hold IDs 1, 2, -1, -1 and
    /// the unused slots are hidden. The countdown reads 10, then 5 after 5.1s with the black image
    /// shown, then "Starting game" after 6s more. One more second loads Race.
    /// </summary>
    [Fact]
    public void WithASecondPlayerTheMasterCountsDownThenLoadsTheRace()
    {
        PhotonHost.AddPlayer("Bob");
        Scene(Lobby);
        var lobby = LobbyManager._instance;
        var text = (Text)Get(lobby.countdownPanel, "UIText");
        var black = (Image)Get(lobby.countdownPanel, "blackImage");
        EngineHost.Frame();
        Assert.Equal(new[] { 1, 2, -1, -1 }, lobby.players.Select(p => p.playerID));
        Assert.True(lobby.players[0].isMe);
        Assert.False(lobby.players[2].gameObject.activeSelf);
        Assert.Equal("hat0", PhotonNetwork.player.customProperties["Skin"]);
        Assert.Equal("Match Starting in 10", text.text);
        Assert.False(black.gameObject.activeSelf);
        EngineHost.Run(5.1f);
        Assert.Equal("Match Starting in 5", text.text);
        Assert.True(black.gameObject.activeSelf);
        EngineHost.Run(6f);
        Assert.Equal("Starting game", text.text);
        EngineHost.Run(1f);
        Assert.Equal("Race", Loaded());
        Assert.True(PhotonNetwork.automaticallySyncScene);
        Assert.False(lobby.isCounting);
    }

    /// <summary>
    /// Alone, the box is still hidden at 59.5s but shown by 60.5s. RunAlone skips the countdown
    /// straight to "Starting game". A fresh lobby then checks that SingleMode leaves the room and
    /// loads Level.
    /// </summary>
    [Fact]
    public void ALonelyWaitOffersSingleModeOrRunningAlone()
    {
        Scene(Lobby);
        var box = LobbyManager._instance.runAloneBox;
        EngineHost.Run(59.5f);
        Assert.False(box.gameObject.activeSelf);
        EngineHost.Run(1f);
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("Player1", PhotonNetwork.playerName);
        box.RunAlone();
        Assert.True(Context.runAlone);
        Assert.Equal("Starting game", ((Text)Get(LobbyManager._instance.countdownPanel, "UIText")).text);
        EngineHost.Run(1f);
        Assert.Equal("Race", Loaded());

        Scene(Lobby);
        EngineHost.Run(60.1f);
        LobbyManager._instance.runAloneBox.SingleMode();
        Assert.Null(PhotonNetwork.room);
        Assert.Equal("Level", Loaded());
    }

    /// <summary>
    /// Closing the box restarts its wait: it stays hidden 59.5s after closing and reappears within
    /// the next second.
    /// </summary>
    [Fact]
    public void ClosingTheRunAloneOfferWaitsAnotherMinute()
    {
        Scene(Lobby);
        var box = LobbyManager._instance.runAloneBox;
        EngineHost.Run(60.1f);
        box.OnClickCloseButton();
        Assert.False(box.gameObject.activeSelf);
        EngineHost.Run(59.5f);
        Assert.False(box.gameObject.activeSelf);
        EngineHost.Run(1f);
        Assert.True(box.gameObject.activeSelf);
    }

    /// <summary>
    /// The panel is built hidden. Display shows it with both texts and sets the avatar to the
    /// session skin, hat2 here. Cancel hides it, leaves the room and leaves the disconnect reason
    /// at None.
    /// </summary>
    [Fact]
    public void InfoPanelShowsAMessageAndCancelDisconnects()
    {
        Context.playerSkin = "hat2";
        var info = Scene(() =>
        {
            var panel = Ui<LobbyInfoPanel>("Info", null, false);
            panel.infoText = Ui<Text>("Info", panel.transform);
            panel.buttonText = Ui<Text>("Button", panel.transform);
            return Set(panel, "avatar", Ui<SkeletonGraphic>("Avatar", panel.transform));
        });
        info.Display("Connecting...", "Cancel");
        Assert.True(info.gameObject.activeSelf);
        Assert.Equal("Connecting...", info.infoText.text);
        Assert.Equal("Cancel", info.buttonText.text);
        Assert.Equal("hat2", ((SkeletonGraphic)Get(info, "avatar")).Skeleton.Skin);
        info.OnClickCancel();
        Assert.False(info.gameObject.activeSelf);
        Assert.Null(PhotonNetwork.room);
        Assert.Equal(DisconnectReason.None, Context.disconnectReason);
    }

    /// <summary>
    /// Starting from 250 golds, the first buy of the Bullet costs 100 (leaving 150) and equips it.
    /// A second buy unequips it and refunds to 250. The Magnet at 300 is more than 250, so it gets
    /// the "Not enough gold!" box and changes nothing.
    /// </summary>
    [Fact]
    public void ShopItemsAreBuiltBuyingEquipsAndCostsGoldAgainRefundsAndTooLittleGoldIsRefused()
    {
        LWDataManager.SetGolds(250);
        LWDataManager.SetAxe(3);
        Scene(Lobby);
        EngineHost.Frame();
        Assert.Equal("250 3", GUIManager.Instance.GoldsText.text + " " + GUIManager.Instance.AxesText.text);
        Assert.Equal("300", ((Text)Get(Item(1), "priceText")).text);
        Buy(0);
        Assert.True(Context.isAxe);
        Assert.Equal(150, LWDataManager.GetGolds());
        Assert.True(((Image)Get(Item(0), "equipImage")).gameObject.activeSelf);
        Buy(0);
        Assert.False(Context.isAxe);
        Assert.Equal(250, LWDataManager.GetGolds());
        Buy(1);
        Assert.Equal("Not enough gold!", BoxMessage());
        Assert.False(Context.isMagnet);
        Assert.Equal(250, LWDataManager.GetGolds());
    }

    /// <summary>
    /// The first buy only opens a confirm box, and the skin stays hat0 until Yes. Yes takes 100 of
    /// 150, leaving 50, and equips hat1. Selecting card 3 and a refused sign-in keeps the login
    /// button showing and hat1 in use, while card 1 shows "owned".
    /// </summary>
    [Fact]
    public void SkinCardsShowTheirStateAndBuyingAsksCostsGoldAndEquips()
    {
        LWDataManager.SetGolds(150);
        new SkinData { SkinName = "hat2" }.Owned = true;
        Scene(Lobby);
        EngineHost.Frame();
        var cards = Cards();
        Assert.Equal(new[] { "equip", "buy", "owned", "loginFBButton" }, cards.Select(Shown));
        Assert.Equal("100", ((Text)Get(cards[1], "goldText")).text);
        Assert.Equal("150", GUIManager.Instance.GoldsText.text);

        Object.FindObjectOfType<MultiLobbyScene>().Select(1);
        cards[1].OnClickBuySkinButton();
        Assert.Equal("Do you want to buy this skin?", BoxMessage());
        Assert.Equal("hat0", Context.playerSkin);
        Object.FindObjectOfType<ConfirmBox>().OnClickYes();
        Assert.Equal(50, LWDataManager.GetGolds());
        Assert.Equal("equip", Shown(cards[1]));
        Assert.Equal("hat1", Context.playerSkin);

        Object.FindObjectOfType<MultiLobbyScene>().Select(3);
        cards[3].OnClickLoginFBButton();
        Assert.Equal("loginFBButton", Shown(cards[3]));
        Assert.Equal("owned", Shown(cards[1]));
        Assert.Equal("hat1", Context.playerSkin);
    }

    /// <summary>
    /// 99 golds is one short of hat1's 100, so no confirm box opens, a notice shows instead and the
    /// card stays unusable.
    /// </summary>
    [Fact]
    public void TooLittleGoldForASkinGivesANoticeInsteadOfAsking()
    {
        LWDataManager.SetGolds(99);
        Scene(Lobby);
        EngineHost.Frame();
        Cards()[1].OnClickBuySkinButton();
        Assert.Null(Object.FindObjectOfType<ConfirmBox>());
        Assert.Equal("You don't have enough gold. Do You want to add more?", Notice());
        Assert.False(Cards()[1].CanUse);
    }

    /// <summary>
    /// The panel opens at once and its icons by 0.1s. Chat(1) shows my bubble (slot 0) with
    /// animator 1 and sends RpcChat to others with my ID 1 and index 1. The panel closes 0.1s
    /// later. The bubble is still up 1.8s after that and gone 0.2s later. Bob's remote text 1 shows
    /// texts[1] over his slot.
    /// </summary>
    [Fact]
    public void EmoticonAndTextBubblesShowOverTheirSenderHereAndForOthersForTwoSeconds()
    {
        var bob = PhotonHost.AddPlayer("Bob");
        var chat = Scene(Lobby).photonChatController;
        var emoticons = chat.manager;
        EngineHost.Frame();
        emoticons.ShowAndHide();
        Assert.True(emoticons.panel.activeSelf);
        EngineHost.Run(0.1f);
        Assert.All(emoticons.icons, icon => Assert.True(icon.activeSelf));
        emoticons.Chat(1);
        var mine = emoticons.emoticons[0];
        Assert.True(mine.activeSelf);
        Assert.Same(emoticons.animators[1], mine.GetComponentInChildren<Animator>().runtimeAnimatorController);
        var sent = Assert.Single(PhotonHost.SentToOthers, s => s.method == "RpcChat");
        Assert.Equal(new object[] { 1, 1 }, sent.args);
        EngineHost.Run(0.1f);
        Assert.False(emoticons.panel.activeSelf);
        Assert.True(emoticons.icons[0].GetComponent<Animator>().GetBool("Disappear"));
        EngineHost.Run(1.8f);
        Assert.True(mine.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(mine.activeSelf);

        PhotonHost.Receive(bob, chat.photonView, "RpcChatText", bob.ID, 1);
        var bobs = chat.manager2.emoticons[1];
        Assert.True(bobs.activeSelf);
        Assert.Same(chat.manager2.texts[1], bobs.GetComponentInChildren<Image>().sprite);
    }

    /// <summary>
    /// Indices 2 and -1 show nothing. Index 0 shows a bubble, and index 1 arriving while it shows
    /// is ignored, so animator 0 stays.
    /// </summary>
    [Fact]
    public void RemoteChatIsIgnoredForUnknownIdsAndWhileABubbleShows()
    {
        var bob = PhotonHost.AddPlayer("Bob");
        var chat = Scene(Lobby).photonChatController;
        EngineHost.Frame();
        PhotonHost.Receive(bob, chat.photonView, "RpcChat", bob.ID, 2);
        PhotonHost.Receive(bob, chat.photonView, "RpcChatText", bob.ID, -1);
        Assert.False(chat.manager.emoticons[1].activeSelf);
        Assert.False(chat.manager2.emoticons[1].activeSelf);
        PhotonHost.Receive(bob, chat.photonView, "RpcChat", bob.ID, 0);
        PhotonHost.Receive(bob, chat.photonView, "RpcChat", bob.ID, 1);
        Assert.Same(chat.manager.animators[0], chat.manager.emoticons[1].GetComponentInChildren<Animator>().runtimeAnimatorController);
    }

    /// <summary>
    /// Clicking Bob's slot opens the gift panel. Sending takes 100 of 150 and hides the panel. The
    /// gift starts at my skeleton (x=0) and reaches Bob's (x=3) by 2.1s. It is still there at 3.9s
    /// and gone by 4.3s. Bob's gift to ID 1 flies the other way, from 3 to 0.
    /// </summary>
    [Fact]
    public void AGiftFliesFromSenderToReceiverHereAndForOthers()
    {
        LWDataManager.SetGolds(150);
        var bob = PhotonHost.AddPlayer("Bob");
        var panel = Scene(Lobby);
        var flying = panel.photonChatController.giftManager.transform;
        EngineHost.Frame();
        GameObject.Find("Player1").GetComponent<Button>().onClick.Invoke();
        EngineHost.Frame();
        var item = panel.GetComponentInChildren<GiftItem>();
        Assert.Equal("100", ((Text)Get(item, "goldPrice")).text);
        item.OnClickSendGift();
        Assert.Equal(50, LWDataManager.GetGolds());
        Assert.False(panel.gameObject.activeSelf);
        var sent = Assert.Single(PhotonHost.SentToOthers, s => s.method == "RpcGiftItem");
        Assert.Equal(new object[] { bob.ID, 0 }, sent.args);
        var gift = flying.GetChild(0);
        Assert.Equal(Vector3.zero, gift.position);
        EngineHost.Run(2.1f);
        Assert.Equal(new Vector3(3, 0, 0), gift.position);
        EngineHost.Run(1.8f);
        Assert.Equal(1, flying.childCount);
        EngineHost.Run(0.4f);
        Assert.Equal(0, flying.childCount);

        PhotonHost.Receive(bob, panel.photonChatController.photonView, "RpcGiftItem", 1, 0);
        Assert.Equal(new Vector3(3, 0, 0), flying.GetChild(0).position);
        EngineHost.Run(2.1f);
        Assert.Equal(Vector3.zero, flying.GetChild(0).position);
    }

    /// <summary>
    /// With exactly 100 golds the gift is refused: the panel stays, nothing is sent and the golds
    /// stay at 100. The same 100 still buys the Bullet, leaving 0.
    /// </summary>
    [Fact]
    public void AnExactBalanceBuysAnItemButCannotSendAGift()
    {
        LWDataManager.SetGolds(100);
        PhotonHost.AddPlayer("Bob");
        var panel = Scene(Lobby);
        EngineHost.Frame();
        panel.ShowGiftPanel(2);
        EngineHost.Frame();
        panel.GetComponentInChildren<GiftItem>().OnClickSendGift();
        Assert.True(panel.gameObject.activeSelf);
        Assert.DoesNotContain(PhotonHost.SentToOthers, s => s.method == "RpcGiftItem");
        Assert.Equal(100, LWDataManager.GetGolds());
        Buy(0);
        Assert.True(Context.isAxe);
        Assert.Equal(0, LWDataManager.GetGolds());
    }

    /// <summary>
    /// The prefab is registered as a resource under the path Setup loads from. The panel starts at
    /// y=300 and slides to 0 within 1.1s. Setup returns the same box again. Refuse hides it within
    /// 0.6s. Unanswered, it is still shown at 11.3s and gone by 11.7s. With the toggle on,
    /// DontShowAgain sets the session flag that GameTest reset to false.
    /// </summary>
    [Fact]
    public void InviteBoxSlidesInAnswersAndClosesItselfAfterItsTime()
    {
        var root = EngineHost.MakePrefab(new GameObject("ConfirmInviteBox"));
        var prefab = root.AddComponent<ConfirmInviteBox>();
        prefab.mainPanel = Make("Main", root.transform).AddComponent<RectTransform>();
        Set(prefab, "messageText", Ui<Text>("Message", prefab.mainPanel));
        Set(prefab, "toggleDontShow", Ui<Toggle>("DontShow", prefab.mainPanel));
        EngineHost.AddResource("Valrerel/Prefabs/Boxs/ConfirmInviteBox", root);

        string answer = null;
        var box = ConfirmInviteBox.Setup().PopupMessage("Bob invites you", () => answer = "yes", () => answer = "no");
        Assert.Equal(300f, box.mainPanel.anchoredPosition.y);
        EngineHost.Run(1.1f);
        Assert.Equal(0f, box.mainPanel.anchoredPosition.y);
        Assert.Equal("Bob invites you", ((Text)Get(box, "messageText")).text);
        box.OnClickAcceptButton();
        Assert.Equal("yes", answer);
        Assert.False(box.gameObject.activeSelf);

        Assert.Same(box, ConfirmInviteBox.Setup());
        box.OnClickRefuseButton();
        Assert.Equal("no", answer);
        EngineHost.Run(0.6f);
        Assert.False(box.gameObject.activeSelf);

        ConfirmInviteBox.Setup();
        EngineHost.Run(11.3f);
        Assert.True(box.gameObject.activeSelf);
        EngineHost.Run(0.4f);
        Assert.False(box.gameObject.activeSelf);
        ((Toggle)Get(box, "toggleDontShow")).isOn = true;
        box.DontShowAgain();
        Assert.True(Context.notRequestInvite);
    }
}
