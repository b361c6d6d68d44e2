/*
 * Plays the online race and its side systems against PhotonHost and EngineHost: AddPlayer adds
 * remote players, SentToOthers lists RPCs sent out, Receive delivers one from a remote player, and
 * EngineHost advances time. Builders make an orc the way the "Orc" resource holds it, the race map
 * with road line and finish, the lobby ranking panel, the axe projectile and the UNET round
 * manager. Each fact then follows one path: the race's start and end by time, finishing, crowns
 * and items, rank payouts, the timer text, thrown axes, monster sync and death, and UNET rounds
 * with their serialization.
 */
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using MoreMountains.CorgiEngine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

// The race map, the finish, the orcs, the ranking, the axes, online monsters, the UNET rounds.
public class RaceTests : GameTest
{
    // An orc as the "Orc" prefab holds it; owner is its PhotonView's owner (PhotonNetwork.Instantiate sets it on a copy).
    static OrcSetup Orc(GameObject go, int owner, float x = 0)
    {
        // The orc is placed before its components are added; ownerId decides which player the orc
        // belongs to.
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<PhotonView>().ownerId = owner;
        go.AddComponent<CorgiController>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<CharacterBehaviorOnline>();
        go.AddComponent<RacePlayerController>().jumpForce = 5;
        var orc = go.AddComponent<OrcSetup>();
        orc.m_Crown = Make("Crown", go.transform);
        orc.crownObj = Make("CrownObj", go.transform, false);
        orc.arrowObj = Make("Arrow", go.transform, false);
        orc.m_NameText = Ui<Text>("NameUI", go.transform);
        orc.nameText = Make("Name", go.transform).AddComponent<TextMesh>();
        orc.skeletonAnimator = Ui<SkeletonAnimator>("Skeleton", go.transform);
        // An applied item attaches one of these three prefabs, and Has finds it among the orc's
        // children by its "(Clone)" name.
        orc.boostSpeedPrefab = EngineHost.MakePrefab(new GameObject("Speed"));
        orc.boostMagnetPrefab = EngineHost.MakePrefab(new GameObject("Magnet"));
        orc.boostShieldPrefab = EngineHost.MakePrefab(new GameObject("Shield"));
        return orc;
    }

    /// <summary>
    /// Only direct children are searched, so an effect parented deeper would not be found.
    /// </summary>
    static bool Has(Component c, string child) =>
        Enumerable.Range(0, c.transform.childCount).Any(i => c.transform.GetChild(i).name == child + "(Clone)");

    // The race map's scene: the road from x 0 to 100, two finish spots beyond it, the road line, the race and the GUI.
    static MapOnlineController RaceMap(float timeRace)
    {
        // The resource's orc is owned by id 0.
        EngineHost.AddResource("Orc", Orc(EngineHost.MakePrefab(new GameObject("Orc")), 0).gameObject);
        Scenes.Gui(null);
        var game = Make("Game");
        game.AddComponent<PhotonView>();
        game.AddComponent<PhotonMultiplayerGame>();
        var map = Make("Map").AddComponent<MapOnlineController>();
        map.timeRace = timeRace;
        map.startPoint = Make("Start");
        map.endPoint = Make("End");
        // The road runs from Start at x 0 to End at x 100, and the road line on screen runs from y
        // 0 to y 10, so an orc's x appears as a tenth of that on its icon's y.
        map.endPoint.transform.position = new Vector3(100, 0, 0);
        map.spawmPos = Make("Spawn").transform;
        map.spawmPos.position = new Vector3(10, 0, 0);
        map.timeText = Ui<Text>("Time", map.transform);
        // The timer's animator starts switched off; the pulse under ten seconds switches it on.
        map.timeText.gameObject.AddComponent<Animator>().enabled = false;
        map.rankText = Ui<Text>("Rank", map.transform);
        map.fireWork = Make("FireWork", map.transform, false);
        map.panelEndRace = Make("EndRace", map.transform, false);
        map.panelTimeOut = Make("TimeOut", map.transform, false);
        Ui<PanelReadyController>("Ready", map.transform).textReady = Ui<Text>("ReadyText", map.transform);
        var road = Ui<RoadLineController>("RoadLine", map.transform);
        road.startPos = Make("RoadStart", road.transform).transform;
        road.endPos = Make("RoadEnd", road.transform).transform;
        road.endPos.position = new Vector3(0, 10, 0);
        // There are four hat sprites, named hat0 to hat3, and four icons that start hidden, each
        // with a Frozen child.
        road.listHatIcon = Enumerable.Range(0, 4).Select(i => new Sprite { name = "hat" + i }).ToArray();
        road.icons = Enumerable.Range(0, 4).Select(i =>
        {
            var icon = Ui<Image>("Icon" + i, road.transform, false);
            icon.gameObject.AddComponent<Animator>().enabled = false;
            Make("Frozen", icon.transform);
            return icon;
        }).ToArray();
        var finish = Ui<FinishRaceController>("Finish", map.transform);
        // The two finish spots, at x 110 and x 112, lie beyond the road's end.
        finish.finishPos = new[] { Make("Spot0").transform, Make("Spot1").transform };
        finish.finishPos[0].position = new Vector3(110, 0, 0);
        finish.finishPos[1].position = new Vector3(112, 0, 0);
        return map;
    }

    [Fact]
    public void RaceMapShowsProgressRankIconsAndTimerThenEndsByTimeAndGoesBackToTheLobby()
    {
        var bob = PhotonHost.AddPlayer("Bob");
        bob.customProperties["Skin"] = "hat2";
        // Bob's orc is placed at x 50, while the local orc spawns at x 10.
        var map = Scene(() => { var m = RaceMap(12.5f); Orc(Make("BobOrc"), bob.ID, 50); return m; });
        EngineHost.Frame();
        EngineHost.Frame();
        var icons = Object.FindObjectOfType<RoadLineController>().icons;
        // Bob, at x 50 of 100, has his icon at y 5 with his hat2 skin; the local orc at x 10 has
        // its icon at y 1, animated, and the unused icon 2 is hidden.
        Assert.Equal(new Vector3(0, 5, 0), icons[0].transform.position);
        Assert.Equal("hat2", icons[0].sprite.name);
        Assert.Equal(new Vector3(0, 1, 0), icons[1].transform.position);
        Assert.True(icons[1].GetComponent<Animator>().enabled);
        Assert.False(icons[2].gameObject.activeSelf);
        // Bob is ahead, so the local player is 2nd, and the 12.5 s left shows as 00:12.
        Assert.Equal("2nd", map.rankText.text);
        Assert.Equal("00:12", map.timeText.text);

        // Stopped until the race starts at 3 s, with "GO!!!" half a second before.
        var mine = GameManager.Instance.Player;
        // Holding right does nothing for 2.6 s: the orc is still at its spawn x of 10, while the
        // ready text reads GO!!!.
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.Run(2.6f);
        Assert.Equal(10f, mine.transform.position.x);
        Assert.Equal("GO!!!", GameObject.Find("ReadyText").GetComponent<Text>().text);
        EngineHost.Run(0.5f);
        // By 3.1 s the race has started, the orc moves and RpcStartGame has gone out to the
        // others.
        Assert.True(mine.transform.position.x > 10f);
        Assert.Contains(PhotonHost.SentToOthers, s => s.method == "RpcStartGame");
        EngineHost.Run(9.4f);
        // 9.4 s later the race has ended by time: the time-out panel is up and GUIManager reports
        // that no panel is open.
        Assert.True(map.isEndGame);
        Assert.True(map.panelTimeOut.activeSelf);
        Assert.True(GUIManager.Instance.isNoPanel);
        EngineHost.Run(2.1f);
        // 2.1 s after that, the last scene has been captured as a texture and the lobby scene is
        // loaded.
        Assert.NotNull(Context.textureLastscene);
        Assert.Equal("LobbyScene", Loaded());
    }

    [Fact]
    public void FinishersClaimTheirRankRunToTheirSpotTheFirstLeavesTwentySecondsTheLastEndsTheRace()
    {
        var bob = PhotonHost.AddPlayer("Bob");
        PhotonNetwork.playerName = "Me";
        OrcSetup his = null;
        var map = Scene(() => { var m = RaceMap(100); his = Orc(Make("BobOrc"), bob.ID, 100); return m; });
        var gate = Make("Gate").AddComponent<BoxCollider2D>();
        // A collider tagged FinishGate serves as the finish line.
        gate.tag = "FinishGate";
        EngineHost.Run(3.1f);
        var mine = GameManager.Instance.Player;
        mine.transform.position = new Vector3(100, 0, 0);
        // Crossing the finish claims 1st in the room properties as id-name, "1-Me".
        mine.SendMessage("OnTriggerEnter2D", gate);
        Assert.Equal("1-Me", PhotonNetwork.room.customProperties["1st"]);
        EngineHost.Run(1.5f);
        // 1.5 s later the orc has run to the first spot at x 110 and is marked as ended; the race
        // clock now holds between 19 and 20 s, the fireworks show, and the race itself is not
        // over.
        Assert.InRange(mine.transform.position.x, 110f, 110.2f);
        Assert.True(mine.isEndGame);
        Assert.InRange(map.timeRace, 19f, 20f);
        Assert.True(map.fireWork.activeSelf);
        Assert.False(map.isEndGame);

        // Bob's crossing, played on this client, writes no 2nd entry here.
        his.SendMessage("OnTriggerEnter2D", gate);
        Assert.Null(PhotonNetwork.room.customProperties["2nd"]);
        EngineHost.Run(2.5f);
        // 2.5 s later Bob's orc has finishRank 1 and the race is over; the lobby loads 2.1 s after
        // that.
        Assert.Equal(1, his.finishRank);
        Assert.True(map.isEndGame);
        EngineHost.Run(2.1f);
        Assert.Equal("LobbyScene", Loaded());
    }

    [Fact]
    public void OrcTakesItsOwnersNameAndSkinWearsTheCrownWhenLeadingAndAppliesBoughtItemsHereAndForOthers()
    {
        var bob = PhotonHost.AddPlayer("Bob");
        bob.customProperties["Skin"] = "hat3";
        // The player owns one axe and has an axe and a shield bought.
        LWDataManager.SetAxe(1);
        Context.isAxe = Context.isShield = true;
        OrcSetup his = null;
        Scene(() => { var m = RaceMap(100); his = Orc(Make("His"), bob.ID); return m; });
        // Two frames let the orcs read their owners' names and skins and work out the crown.
        EngineHost.Frame();
        EngineHost.Frame();
        var mine = GameManager.Instance.Player.GetComponent<OrcSetup>();
        // Bob's orc shows his name and hat3, while the local orc wears hat0.
        Assert.Equal("Bob", his.nameText.text);
        Assert.Equal("hat3", his.skeletonAnimator.skeleton.Skin);
        Assert.Equal("hat0", mine.skeletonAnimator.skeleton.Skin);
        // The local orc at x 10 leads Bob at x 0, so crownObj and arrowObj show while m_Crown
        // stays off; once Bob moves to x 50, crownObj goes off.
        Assert.False(mine.m_Crown.activeSelf);
        Assert.True(mine.crownObj.activeSelf); // ahead of Bob
        Assert.True(mine.arrowObj.activeSelf);
        his.transform.position = new Vector3(50, 0, 0);
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.False(mine.crownObj.activeSelf);
        mine.CmdSetReady();
        Assert.True(mine.m_IsReady);

        // The items bought in the lobby came with the race's local orc.
        var sent = Assert.Single(PhotonHost.SentToOthers, s => s.method == "RpcApplyItem");
        // Exactly one RpcApplyItem leaves, with owner id 1 as its last argument; locally the
        // shield is attached, the axes label reads 6 and isShield is cleared.
        Assert.Equal(new object[] { false, true, false, true, 1 }, sent.args);
        Assert.True(Has(mine, "Shield"));
        Assert.Equal("6", GUIManager.Instance.AxesText.text);
        Assert.False(Context.isShield);
        LWDataManager.SetAxe(5); // one thrown since; Bob's axe is his own
        // Bob's RpcApplyItem, carrying his own id, attaches Speed to his orc and leaves the local
        // axe count at 5.
        PhotonHost.Receive(bob, his.photonView, "RpcApplyItem", true, true, false, false, bob.ID);
        Assert.True(Has(his, "Speed"));
        Assert.Equal(5, LWDataManager.GetAxe());
    }

    // The lobby's ranking panel with its four rows.
    static RankingController Ranking()
    {
        var ranking = Ui<RankingController>("Ranking");
        ranking.imageLastScene = Ui<Image>("LastScene", ranking.transform);
        // Each of the four rows has a highlight image that starts off and four rank colours.
        ranking.panelRanks = Enumerable.Range(0, 4).Select(i =>
        {
            var row = Ui<RankPanel>("Rank" + i, ranking.transform);
            row.gameObject.AddComponent<Image>().enabled = false;
            row.textRank = Ui<Text>("Rank", row.transform);
            row.textName = Ui<Text>("Name", row.transform);
            row.textCoin = Ui<Text>("Coin", row.transform);
            row.colorRanks = new[] { Color.red, Color.green, Color.black, Color.white };
            return row.gameObject;
        }).ToArray();
        return ranking;
    }

    static string Row(RankingController ranking, int i)
    {
        var row = ranking.panelRanks[i].GetComponent<RankPanel>();
        // Joins rank, name and coin with spaces and appends * when the row's highlight image is
        // on, which is how the local player's row is marked.
        return row.textRank.text + " " + row.textName.text + " " + row.textCoin.text + (row.GetComponent<Image>().enabled ? " *" : "");
    }

    [Fact]
    public void RankingListsFinishersThenTheOthersPaysTheLocalPlayerAndClosesAfterItsTime()
    {
        var bob = PhotonHost.AddPlayer("Bob");
        PhotonHost.AddPlayer("Ann");
        PhotonNetwork.playerName = "Me";
        // Entries take the form id-name, and "1-Me" carries the local player's id, 1.
        PhotonNetwork.room.customProperties["1st"] = bob.ID + "-Bob";
        PhotonNetwork.room.customProperties["2nd"] = "1-Me";
        Context.isEngame = true;
        var last = Context.textureLastscene = new Texture2D(4, 4);
        LWDataManager.SetGolds(5);
        var ranking = Scene(Ranking);
        // Bob, 1st, gets 150; the local player, 2nd, shows as YOU with 100 and the highlight; Ann
        // has no entry and is listed 4th with 0; 5 + 100 leaves 105 gold.
        Assert.Equal("1st Bob +150", Row(ranking, 0));
        Assert.Equal("2nd YOU +100 *", Row(ranking, 1));
        Assert.Equal("4th Ann +0", Row(ranking, 2));
        Assert.Equal(105, LWDataManager.GetGolds());
        // The captured texture becomes the panel's sprite, and the player is marked not ready.
        Assert.Same(last, ranking.imageLastScene.sprite.texture);
        Assert.Equal(false, PhotonNetwork.player.customProperties["isReady"]);

        // The panel closes between 9.9 s and 10.1 s, clearing the 1st entry and marking the player
        // ready again.
        EngineHost.Run(9.9f);
        Assert.True(ranking.gameObject.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(ranking.gameObject.activeSelf);
        Assert.Equal("", PhotonNetwork.room.customProperties["1st"]);
        Assert.Equal(true, PhotonNetwork.player.customProperties["isReady"]);
    }

    [Theory]
    [InlineData(false, "4th YOU +10 *", 15)]
    [InlineData(true, "4th YOU +50 *", 55)]
    public void MalformedRankEntriesAreSkippedAndTheLastGetsTenOrFiftyRunningAlone(bool alone, string row, int golds)
    {
        // "x-Bob" has no numeric id and "Bob" has no dash, so both are skipped; "1-" is the local
        // player with an empty name.
        PhotonNetwork.room.customProperties["1st"] = "x-Bob";
        PhotonNetwork.room.customProperties["2nd"] = "Bob";
        PhotonNetwork.room.customProperties["4th"] = "1-";
        Context.isEngame = true;
        Context.runAlone = alone;
        LWDataManager.SetGolds(5);
        var ranking = Scene(Ranking);
        // Only the local player's row is filled, 4th with 10, or 50 when running alone (5 + 10 =
        // 15, 5 + 50 = 55); the next row is three empty texts joined as "  ", and runAlone is
        // reset after the payout.
        Assert.Equal(row, Row(ranking, 0));
        Assert.Equal("  ", Row(ranking, 1));
        Assert.Equal(golds, LWDataManager.GetGolds());
        Assert.False(Context.runAlone);

        EngineHost.Run(10.1f); // a later race in company pays the last 10 again
        // Opening the panel again for a new ended race pays 10 more, because runAlone is now
        // false.
        PhotonNetwork.room.customProperties["4th"] = "1-";
        Context.isEngame = true;
        ranking.gameObject.SetActive(true);
        Assert.Equal(golds + 10, LWDataManager.GetGolds());
    }

    [Fact]
    public void RankingStaysClosedWhenNoRaceEnded()
    {
        // Without isEngame set, the panel stays shut and pays nothing, even with an entry present.
        PhotonNetwork.room.customProperties["1st"] = "1-";
        var ranking = Scene(Ranking);
        Assert.False(ranking.gameObject.activeSelf);
        Assert.Equal(0, LWDataManager.GetGolds());
    }

    /// <summary>
    /// 75.52 s shows as 01:15 and 9.52 s as 00:09, with seconds truncated and padded to two digits;
    /// under ten seconds the timer's animator is switched on.
    /// </summary>
    [Theory]
    [InlineData(75.52f, "01:15", false)]
    [InlineData(9.52f, "00:09", true)]
    public void RaceTimerShowsMinutesAndPaddedSecondsAndPulsesUnderTenSeconds(float left, string text, bool pulsing)
    {
        var map = Scene(() => RaceMap(left));
        EngineHost.Frame();
        Assert.Equal(text, map.timeText.text);
        Assert.Equal(pulsing, map.timeText.GetComponent<Animator>().enabled);
    }

    static GameObject AxePrefab()
    {
        // The prefab's name matches the resource name it is registered and instantiated under.
        var axe = EngineHost.MakePrefab(new GameObject("AxeProjectileOnline"));
        axe.AddComponent<PhotonView>();
        axe.AddComponent<BoxCollider2D>();
        axe.AddComponent<SimpleProjectile>();
        var online = axe.AddComponent<AxeOnline>();
        Make("Sprite", axe.transform).AddComponent<SpriteRenderer>();
        online.effect = Make("Effect", axe.transform, false);
        online.effect.AddComponent<Animator>();
        // There are 21 axe sprites, and the skin hat10 below picks axeSprites[10]; there are also
        // four effect animator controllers.
        online.axeSprites = Enumerable.Range(0, 21).Select(i => new Sprite()).ToArray();
        online.animatorRuntim = Enumerable.Range(0, 4).Select(i => new RuntimeAnimatorController()).ToArray();
        return axe;
    }

    static CharacterShootOnline Shooter(OrcSetup orc)
    {
        // The weapon prefab, with its fire location, rotation centre and particle systems, becomes
        // the local orc's initial weapon.
        var weapon = EngineHost.MakePrefab(new GameObject("Weapon")).AddComponent<Weapon>();
        weapon.ProjectileFireLocation = Make("Fire", weapon.transform).transform;
        weapon.GunRotationCenter = Make("Center", weapon.transform).transform;
        weapon.GunFlames = Make("Flames", weapon.transform).AddComponent<ParticleSystem>();
        weapon.GunShells = Make("Shells", weapon.transform).AddComponent<ParticleSystem>();
        var shoot = orc.gameObject.AddComponent<CharacterShootOnline>();
        shoot.InitialWeapon = weapon;
        shoot.attack = new AudioClip();
        return shoot;
    }

    [Fact]
    public void AxesAreThrownWhileTheyLastAndComeAliveWithOwnerSpriteLagAndEffectThenAreDestroyedOnAll()
    {
        var bob = PhotonHost.AddPlayer("Bob");
        LWDataManager.SetAxe(2);
        Context.playerSkin = "hat10";
        EngineHost.AddResource("AxeProjectileOnline", AxePrefab());
        OrcSetup mine = null, his = null;
        // The local orc is owned by id 1, has the shooter and stands at x 0; Bob's orc is at x 5.
        Scene(() => { mine = Orc(Make("Mine"), 1); Shooter(mine); his = Orc(Make("His"), bob.ID, 5); return 0; });
        EngineHost.Frame();
        // Each of the three presses holds Fire for one frame and releases it for one.
        for (int i = 0; i < 3; i++)
        {
            EngineHost.PressButton("Fire");
            EngineHost.Frame();
            EngineHost.ReleaseButton("Fire");
            EngineHost.Frame();
        }
        var axes = Object.FindObjectsOfType<AxeOnline>();
        // Only two axes leave, because the count of 2 runs out and the third press throws nothing;
        // each throw sent RpcShootOne.
        Assert.Equal(2, axes.Length);
        Assert.Equal(0, LWDataManager.GetAxe());
        Assert.Equal(2, PhotonHost.SentToOthers.Count(s => s.method == "RpcShootOne"));
        var thrown = axes[0].GetComponent<SimpleProjectile>();
        Assert.Same(mine.gameObject, thrown.Owner);
        Assert.Equal(1f, thrown.Direction.x, 3);
        // The thrown axe is owned by the local orc, flies right, shows sprite 10 for the skin
        // hat10 and uses effect controller 0.
        Assert.Same(axes[0].axeSprites[10], axes[0].GetComponentInChildren<SpriteRenderer>().sprite);
        Assert.Same(axes[0].animatorRuntim[0], axes[0].effect.GetComponent<Animator>().runtimeAnimatorController);
        // RpcDestroy from Bob destroys that axe on this client as well.
        PhotonHost.Receive(bob, axes[1].photonView, "RpcDestroy");
        Assert.True(axes[1] == null);

        // Bob's axe, thrown left 0.1 s ago, reaches this client.
        var late = PhotonNetwork.Instantiate("AxeProjectileOnline", new Vector3(5, 0, 0), Quaternion.identity, 0,
            new object[] { bob.ID, Vector2.left, Vector2.zero, PhotonNetwork.time - 0.1, 0 });
        // Bob's axe shows up at x 4, one unit left of its spawn at x 5, for the 0.1 s it has
        // already flown; its owner is Bob's orc and its effect is off.
        Assert.Equal(4f, late.transform.position.x, 3);
        Assert.Same(his.gameObject, late.GetComponent<SimpleProjectile>().Owner);
        Assert.False(late.GetComponent<AxeOnline>().effect.activeSelf);
        // The hit destroys the axe, freezes the local orc and sends RpcFreeze on its view; the
        // same RPC from Bob freezes his orc here.
        mine.SendMessage("OnTriggerEnter2D", late.GetComponent<Collider2D>());
        Assert.True(late == null);
        Assert.True(mine.GetComponent<CharacterBehaviorOnline>().isFrezze);
        Assert.Contains(PhotonHost.SentToOthers, s => s.view == mine.photonView && s.method == "RpcFreeze");
        PhotonHost.Receive(bob, his.photonView, "RpcFreeze");
        Assert.True(his.GetComponent<CharacterBehaviorOnline>().isFrezze);
    }

    // An online self-destroying walker with all its fields observed.
    static SelfDestroy Monster(string name, GameObject boom)
    {
        var go = Make(name);
        var view = go.AddComponent<PhotonView>();
        go.AddComponent<PhotonTransformView>();
        go.AddComponent<CorgiController>();
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<Health>();
        var walker = go.AddComponent<SelfDestroy>();
        walker.AttackRange = Ui<BoxCollider2D>("Range", go.transform);
        walker.destroyPrefab = boom;
        go.AddComponent<MonsterOnlineController>();
        var observers = go.AddComponent<MonsterObservers>();
        // With all four flags on, position, rotation, scale and direction are all serialized.
        observers.positionObserver = observers.rotationObserver = observers.scaleObserver = observers.directionObserver = true;
        view.ObservedComponents.Add(observers);
        return walker;
    }

    [Fact]
    public void OnlineMonstersSyncObservedFieldsInOrderAndADeathReachesTheOthersOnce()
    {
        var bob = PhotonHost.AddPlayer("Bob");
        SelfDestroy owner = null, copy = null;
        Scene(() =>
        {
            var player = Make("Player");
            // The player stands at x 50, far from both monsters.
            player.transform.position = new Vector3(50, 0, 0);
            player.AddComponent<CorgiController>();
            player.AddComponent<CharacterBehaviorOnline>();
            var boom = EngineHost.MakePrefab(new GameObject("Boom"));
            boom.AddComponent<ParticleSystem>();
            owner = Monster("Owner", boom);
            copy = Monster("Copy", boom);
            return 0;
        });
        EngineHost.Frame();
        owner.transform.position = new Vector3(3, 4, 0);
        owner.transform.localEulerAngles = new Vector3(0, 0, 30);
        owner.transform.localScale = new Vector3(-1, 1, 1);
        owner.SetDirection(Vector2.left);
        // The owner's state is written into a writing stream, and that same stream is read into
        // the copy as if Bob had sent it.
        var writer = new PhotonStream(true);
        owner.GetComponent<MonsterObservers>().OnPhotonSerializeView(writer, new PhotonMessageInfo());
        copy.GetComponent<MonsterObservers>().OnPhotonSerializeView(new PhotonStream(false, writer), new PhotonMessageInfo { sender = bob });
        // Position, the 30-degree z rotation, the mirrored scale and the left direction all come
        // through in order.
        Assert.Equal(owner.transform.position, copy.transform.position);
        Assert.Equal(30f, copy.transform.localEulerAngles.z, 3);
        Assert.Equal(owner.transform.localScale, copy.transform.localScale);
        Assert.Equal(Vector2.left, copy.getDirection());

        // 10 damage kills the owner, which sends RpcDie once.
        owner.GetComponent<Health>().Damage(10, null);
        Assert.True(owner.IsDie);
        var sent = Assert.Single(PhotonHost.SentToOthers);
        Assert.Equal((owner.GetComponent<PhotonView>(), "RpcDie"), (sent.view, sent.method));
        var view = copy.GetComponent<PhotonView>();
        // RpcDie arrives twice; the copy dies, its PhotonView and PhotonTransformView turn off and
        // its observed list is emptied.
        PhotonHost.Receive(bob, view, "RpcDie");
        PhotonHost.Receive(bob, view, "RpcDie");
        Assert.True(copy.IsDie);
        Assert.False(view.enabled);
        Assert.Empty(view.ObservedComponents);
        Assert.False(copy.GetComponent<PhotonTransformView>().enabled);
        // There are two particle systems in the scene and still only one message sent, so the
        // copy's death sends out no RPC of its own.
        Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Length);
        Assert.Single(PhotonHost.SentToOthers);
    }

    // The UNET round scene: the game manager with its message and screens, a spawn point, the camera, the level manager.
    static MultiPlayerGameManager Manager(string name)
    {
        var go = Make(name);
        go.AddComponent<NetworkIdentity>();
        var rounds = go.AddComponent<MultiPlayerGameManager>();
        // Each manager writes its messages to its own text.
        rounds.m_MessageText = Ui<Text>("Message", go.transform);
        return rounds;
    }

    static MultiPlayerGameManager Rounds()
    {
        var rounds = Manager("GameManager");
        var go = rounds.gameObject;
        rounds.m_FadingScreen = Ui<CanvasGroup>("Fading", go.transform);
        rounds.m_EndRoundScreen = Ui<CanvasGroup>("EndRound", go.transform);
        // The single spawn point at x 7 is where orcs are placed when a round starts.
        rounds.m_SpawnPoint = new[] { Make("Spawn").transform };
        rounds.m_SpawnPoint[0].position = new Vector3(7, 0, 0);
        var camera = Make("Camera");
        camera.tag = "MainCamera";
        // The camera is tagged MainCamera and carries the ProCamera2D whose targets AddOrc sets.
        camera.AddComponent<ProCamera2D>();
        Make("LevelManager").AddComponent<LevelManager>();
        var platforms = Make("Platforms");
        // One platform sits at (2.5, 1, 0) under the parent the platform controller moves.
        Make("Platform", platforms.transform).transform.position = new Vector3(2.5f, 1, 0);
        go.AddComponent<PlatformController>().platformParent = platforms;
        return rounds;
    }

    [Fact]
    public void UnetRoundStartsWhenAllOrcsAreReadyFadesInAndSerializesTheFinishedFlag()
    {
        var bob = PhotonHost.AddPlayer("Bob");
        OrcSetup mine = null, his = null;
        var rounds = Scene(() => { var r = Rounds(); mine = Orc(Make("Mine"), 1); his = Orc(Make("His"), bob.ID, 3); return r; });
        // AddOrc with id 1 makes the local orc LevelManager's player and the only camera target;
        // Bob's orc takes hat5.
        MultiPlayerGameManager.AddOrc(mine.gameObject, 1, "hat4", "Me", 1);
        MultiPlayerGameManager.AddOrc(his.gameObject, 2, "hat5", "Bob", 2);
        Assert.Same(mine.GetComponent<CharacterBehaviorOnline>(), LevelManager.Instance._player);
        Assert.Equal(new[] { mine.transform }, Object.FindObjectOfType<ProCamera2D>().CameraTargets);
        Assert.Equal("hat5", his.skeletonAnimator.skeleton.Skin);

        // With only the local orc ready there is still no message after 3 s; once Bob is ready as
        // well, 2.1 s later the message reads ROUND 1 and his orc stands at the spawn (7, 0, 0).
        mine.CmdSetReady();
        EngineHost.Run(3f);
        Assert.Equal("", rounds.m_MessageText.text);
        his.CmdSetReady();
        EngineHost.Run(2.1f);
        Assert.Equal("ROUND 1", rounds.m_MessageText.text);
        Assert.Equal(new Vector3(7, 0, 0), his.transform.position);
        EngineHost.Run(1f);
        // A second later the fading screen's alpha is between 0.5 and 0.7, and 1.6 s after that
        // the message is cleared and the game is no longer stopped.
        Assert.InRange(rounds.m_FadingScreen.alpha, 0.5f, 0.7f);
        EngineHost.Run(1.6f);
        Assert.Equal("", rounds.m_MessageText.text);
        Assert.False(GameManager.Instance.IsStop);
        // The host is its own client: the positions it sends leave its platforms where they are.
        var server = rounds.GetComponent<PlatformController>();
        server.UpdatePlatformOnServer();
        Assert.Equal(new Vector3(2.5f, 1, 0), GameObject.Find("Platform").transform.position);
        // A client's copy (same netId) takes the server's positions, sent as their numbers.
        var copy = Make("Copy");
        copy.AddComponent<NetworkIdentity>().MakeClientCopyOf(server.GetComponent<NetworkIdentity>());
        var clientPlatforms = Make("ClientPlatforms");
        var platform = Make("ClientPlatform", clientPlatforms.transform);
        copy.AddComponent<PlatformController>().platformParent = clientPlatforms;
        // The positions go as a list of [x, y, z] number arrays, together with the server's netId.
        copy.GetComponent<PlatformController>().RpcUpdatePlatform("[[2.5,1,0]]", server.GetComponent<NetworkIdentity>().netId.Value);
        Assert.Equal(new Vector3(2.5f, 1, 0), platform.transform.position);

        // The Network-prefixed setter marks the flag as changed, so a non-initial OnSerialize
        // writes it and returns true.
        rounds.Networkm_GameIsFinished = true;
        var writer = new NetworkWriter();
        Assert.True(rounds.OnSerialize(writer, false));
        // A new, inactive manager reads the flag back.
        var client = Make("Client", null, false).AddComponent<MultiPlayerGameManager>();
        client.OnDeserialize(new NetworkReader(writer), false);
        Assert.True(client.m_GameIsFinished);
    }

    [Fact]
    public void UnetMessagesReachTheirOwnManagerAndTheFlagGoesInFullOrOnlyWhenChanged()
    {
        MultiPlayerGameManager a = null, b = null;
        Scene(() => { a = Manager("A"); b = Manager("B"); return 0; });
        // CallRpcUpdateMessage changes only a's text.
        a.CallRpcUpdateMessage("DRAW!");
        Assert.Equal("DRAW!", a.m_MessageText.text);
        Assert.Equal("", b.m_MessageText.text);

        a.m_GameIsFinished = true;
        var full = new NetworkWriter();
        // With initialState true the flag is written whether or not it changed, and b reads true.
        Assert.True(a.OnSerialize(full, true));
        b.OnDeserialize(new NetworkReader(full), true);
        Assert.True(b.m_GameIsFinished);
        // Setting the field directly marks nothing as changed, so a non-initial OnSerialize
        // returns false and b keeps true.
        a.m_GameIsFinished = false;
        var unchanged = new NetworkWriter();
        Assert.False(a.OnSerialize(unchanged, false));
        b.OnDeserialize(new NetworkReader(unchanged), false);
        Assert.True(b.m_GameIsFinished);
    }
}
