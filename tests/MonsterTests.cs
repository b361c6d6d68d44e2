/*
 * Drives the level's enemies, the knights' pool, the dialogue zone and the FSM through scripted
 * frames. Each fact builds its objects inside Scene, whose lambda returns the object the asserts
 * read, then advances time with EngineHost.Frame or Run and checks positions, animator flags,
 * pooled shots and panels after each step. Builders such as Monkey, SandKing, Walker, Shooter and
 * Zone wire the fields each enemy reads, so a fact's timings hold only with those exact values.
 * Random.InitState seeds fix the random choices in the sand king and knight facts, and the last
 * fact drives the FSM directly, with no scene.
 */
using System.Collections.Generic;
using System.Linq;
using Common.FSM;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level's monsters, the knights' pool and the dialogue zone.
public class MonsterTests : GameTest
{
    /// <summary>
    /// Copies made from these prefabs carry Unity's usual "(Clone)" suffix, which Shots and
    /// GameObject.Find match on.
    /// </summary>
    static GameObject Prefab(string name) => EngineHost.MakePrefab(new GameObject(name));
    static Collider2D Body(Component c) => c.GetComponent<Collider2D>();

    // The monkey's root flips to face the player; its body holds the banana in its hand.
    static MonkeyController Monkey()
    {
        // The banana needs a SpriteRenderer because the monkey fact checks that it is hidden in
        // the hand and shown once thrown.
        var banana = Prefab("Banana");
        banana.AddComponent<SpriteRenderer>();
        banana.AddComponent<BananaController>();
        var root = Make("Monkey");
        var face = root.AddComponent<Monkey>();
        var body = Make("Body", root.transform);
        body.AddComponent<BoxCollider2D>();
        body.AddComponent<Health>();
        face.childAnimator = body.AddComponent<Animator>();
        // The root holds the Monkey face and the body holds the collider, Health and Animator that
        // the death checks read, so damage goes to the body, not the root.
        var monkey = face.monkeyController = body.AddComponent<MonkeyController>();
        monkey.spawmPos = Make("Hand", body.transform);
        monkey.bananaPrefab = banana;
        monkey.cparrent = root.transform;
        // x 5 is the start the monkey returns to after dying; the player placed at x 10 is on its
        // right.
        root.transform.position = new Vector3(5, 0, 0);
        return monkey;
    }

    [Fact]
    public void MonkeyFacesThePlayerAttacksInRangeThrowsItsBananaSinksAndComesBack()
    {
        MonkeyController monkey = null;
        // Scene builds the monkey first, then the player level; the lambda returns the player, so
        // the monkey is kept in the outer local.
        var player = Scene(() => { monkey = Monkey(); return MenuTests.PlayerLevel(new Vector3(10, 0, 0)); });
        var face = monkey.cparrent.GetComponent<Monkey>();
        EngineHost.Frame();
        // With the player to the right at x 10, one frame flips the root's x scale to -1.
        Assert.Equal(-1f, face.transform.localScale.x);

        // The trigger messages go straight to the root, as if the player stepped into and out of
        // its attack range; entering sets Attack and leaving clears it.
        face.gameObject.SendMessage("OnTriggerEnter2D", Body(player));
        Assert.True(face.childAnimator.GetBool("Attack"));
        face.gameObject.SendMessage("OnTriggerExit2D", Body(player));
        Assert.False(face.childAnimator.GetBool("Attack"));

        var banana = monkey.spawmPos.GetComponentInChildren<BananaController>();
        Assert.False(banana.GetComponent<SpriteRenderer>().enabled);
        // ThrowBanana is called by hand because no animation event fires it here.
        monkey.ThrowBanana(); // the attack animation's event
        Assert.True(banana.GetComponent<SpriteRenderer>().enabled);
        EngineHost.Run(0.5f);
        // Half a second after the throw, the banana has moved past x 6, to the right of the
        // monkey's x 5.
        Assert.True(banana.transform.position.x > 6f); // towards the player on its right
        EngineHost.Run(4.6f);
        // By 5.1 s after the throw, the banana is destroyed; Unity's overloaded == makes a
        // destroyed object compare equal to null.
        Assert.True(banana == null);

        // Damage of 100 kills the monkey: its collider turns off at once, and 2.1 s later it has
        // sunk to y -20.
        monkey.GetComponent<Health>().Damage(100, player.gameObject);
        Assert.False(Body(monkey).enabled);
        EngineHost.Run(2.1f);
        Assert.Equal(-20f, monkey.transform.position.y);
        // Respawning the player resets the monkey to (5, 0, 0), switches its collider and animator
        // back on and puts a fresh banana in the hand.
        LevelManager.Instance.SpawnPlayer();
        Assert.Equal(new Vector3(5, 0, 0), monkey.transform.position);
        Assert.True(Body(monkey).enabled && monkey.GetComponent<Animator>().enabled);
        Assert.NotNull(monkey.spawmPos.GetComponentInChildren<BananaController>()); // a new banana in hand
    }

    static SimpleObjectPooler Pool(string shot)
    {
        // Each pool clones a prefab named after its shot, so Shots can tell the throne and sand
        // projectiles apart by name.
        var pool = Make(shot + "Pool").AddComponent<SimpleObjectPooler>();
        pool.GameObjectToPool = Prefab(shot);
        pool.GameObjectToPool.AddComponent<SimpleProjectile>();
        return pool;
    }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so this counts the shots that are out, not
    /// those parked in the pool.
    /// </summary>
    static List<SimpleProjectile> Shots(SimpleObjectPooler pool) =>
        Object.FindObjectsOfType<SimpleProjectile>().Where(p => p.name == pool.GameObjectToPool.name + "(Clone)").ToList();

    static Transform At(string name, float x)
    {
        var point = Make(name).transform;
        // The edge points share the king's y of 2.5, so only their x differs.
        point.position = new Vector3(x, 2.5f, 0);
        return point;
    }

    static SandKing SandKing()
    {
        var go = Make("SandKing");
        go.AddComponent<Health>();
        go.AddComponent<GiveDamageToPlayer>();
        go.AddComponent<Spine.Unity.SkeletonRenderer>();
        var king = go.AddComponent<SandKing>();
        king.animator = go.AddComponent<Animator>();
        king.collider2D = go.AddComponent<BoxCollider2D>();
        king.colliderStand = go.AddComponent<BoxCollider2D>();
        king.shootPosition = go.transform;
        king.thronePooler = Pool("Throne");
        king.sandPooler = Pool("Sand");
        // The edge points at x 20 and x 35 lie on each side of the king's start at x 27.
        Set(king, "rangeApeear", 5);
        Set(king, "marker", Make("Marker", null, false).AddComponent<SpriteRenderer>().transform);
        Set(king, "left", At("Left", 20));
        Set(king, "right", At("Right", 35));
        go.transform.position = new Vector3(27, 2.5f, 0);
        return king;
    }

    [Fact]
    public void SandKingStandsShootsFliesUpAndDownFlickersDiesAndOpensTheBonusPanel()
    {
        Random.InitState(3); // idle picks Stand, on the right
        var king = Scene(() => { MenuTests.PlayerLevel(Vector3.zero); return SandKing(); });
        EngineHost.Run(3.1f);
        // After 3.1 s the king stands at the right edge point, (35, 2.5).
        Assert.Equal(new Vector3(35, 2.5f, 0), king.transform.position);
        EngineHost.Run(9.1f); // aimed sand at 3, 6 and 9 s
        // The first sand shot aims from (35, 3.27) towards the player at the origin, as the
        // normalized difference of the two.
        var sand = Shots(king.sandPooler);
        Assert.Equal(3, sand.Count);
        Assert.Equal((Vector2)(Vector3.zero - new Vector3(35, 3.27f)).normalized, sand[0].Direction);
        EngineHost.Run(9f); // flew up with 3 more, now flies down upside down with its 4 volleys
        // The flight up adds three sand shots, six in all, and the way down brings eight throne
        // shots; while upside down the king has a y scale of -1.
        Assert.Equal(6, Shots(king.sandPooler).Count);
        Assert.Equal(8, Shots(king.thronePooler).Count);
        Assert.Equal(-1f, king.transform.localScale.y);
        EngineHost.Run(3f);
        // Three seconds later it has dropped to y -14 or lower and findtarget is set.
        Assert.True(king.transform.position.y <= -14 && king.findtarget);

        var health = king.GetComponent<Health>();
        var skeleton = king.GetComponent<Spine.Unity.SkeletonRenderer>().skeleton;
        // One point of damage tints the Spine skeleton red (255, 20, 20) after a frame, and half a
        // second later it is white again.
        health.Damage(1, null);
        EngineHost.Frame();
        Assert.Equal((Color)new Color32(255, 20, 20, 255), skeleton.Color);
        EngineHost.Run(0.5f);
        Assert.Equal(Color.white, skeleton.Color);
        // Lethal damage sets Die on the animator and puts the king back at y 2.5.
        health.Damage(100, null);
        Assert.True(king.animator.GetBool("Die"));
        Assert.Equal(2.5f, king.transform.position.y);
        // The bonus panel opens between 4.9 s and 5.1 s after the death, and boss level (0, 0) is
        // recorded as passed.
        EngineHost.Run(4.9f);
        Assert.False(GUIManager.Instance.BonusBossPanel.activeSelf);
        EngineHost.Run(0.2f);
        Assert.True(GUIManager.Instance.BonusBossPanel.activeSelf);
        Assert.True(LWDataManager.PassedBossLevel(0, 0));
    }

    static SelfDestroy Walker()
    {
        var go = Make("Walker");
        go.AddComponent<CorgiController>();
        go.AddComponent<Animator>();
        go.AddComponent<BoxCollider2D>();
        var walker = go.AddComponent<SelfDestroy>();
        // Once spawned, the blast is found by its clone name "Blast(Clone)".
        walker.destroyPrefab = Prefab("Blast");
        walker.AttackRange = Make("Range", go.transform).AddComponent<BoxCollider2D>();
        // The attack range starts switched off; the explosion turns it on.
        walker.AttackRange.enabled = false;
        return walker;
    }

    [Fact]
    public void SelfDestroyingWalkerStopsNearThePlayerExplodesAfterItsFuseAndResets()
    {
        SelfDestroy spawned = null;
        // The first walker is flagged as spawned and moved far left, while the second, returned by
        // the lambda, stays at the origin and walks toward the player at x 10.
        var walker = Scene(() => { MenuTests.PlayerLevel(new Vector3(10, 0, 0)); (spawned = Walker()).isSpawned = true; return Walker(); });
        spawned.transform.position = new Vector3(-50, 0, 0);
        var controller = walker.GetComponent<CorgiController>();
        EngineHost.Run(1f);
        // After 1 s it walks right at 4 units a second.
        Assert.Equal(4f, controller.Speed.x);
        EngineHost.Run(1f); // within 2.5 of the player at 1.875 s
        // At 4 units a second from x 0 it reaches x 7.5 at 1.875 s, which is 2.5 short of the
        // player at x 10, so it stops and starts its Explosion animation.
        Assert.Equal(Vector2.zero, controller.Speed);
        Assert.True(walker.GetComponent<Animator>().GetBool("Explosion"));
        EngineHost.Run(0.95f);
        // After another 0.95 s the fuse has burnt out: the walker is dead, its attack range is on,
        // its own collider is off and the blast has been spawned.
        Assert.True(walker.IsDie && walker.AttackRange.enabled && !Body(walker).enabled);
        Assert.NotNull(GameObject.Find("Blast(Clone)"));
        EngineHost.Run(0.5f);
        // Half a second later the walker is deactivated, not destroyed, so the respawn below can
        // bring it back.
        Assert.False(walker.gameObject.activeSelf);

        // On the player's respawn, the spawned walker is destroyed, while the placed one comes
        // back active and alive at the origin with its range off.
        LevelManager.Instance.SpawnPlayer();
        Assert.True(spawned == null);
        Assert.True(walker.gameObject.activeSelf && !walker.IsDie && !walker.AttackRange.enabled);
        Assert.Equal(Vector3.zero, walker.transform.position);
        EngineHost.Frame();
        Assert.Equal(4f, controller.Speed.x);
        walker.CanJump = true; // a jumping walker jumps again after its wait
        EngineHost.Run(1.1f);
        // With CanJump set, 1.1 s later it has jumped with a vertical speed of 10.
        Assert.Equal(10f, controller.Speed.y);
    }

    static void Shooter()
    {
        // The skull deals 1 damage and leaves a Puff clone where it hits.
        var skull = Prefab("Skull").AddComponent<SkullProjectile>();
        skull.Damage = 1;
        skull.DestroyedEffect = Prefab("Puff");
        var shooter = Make("Shooter");
        shooter.AddComponent<ShootFire>().skullProjectile = skull;
        shooter.AddComponent<BaseMonster>();
    }

    [Fact]
    public void SkullShooterFiresAtThePlayerAndTheSkullFliesThenGoesBackToItsPool()
    {
        // The player at x -5 is in front of the shooter (to its left) and within range.
        var player = Scene(() => { Shooter(); return MenuTests.PlayerLevel(new Vector3(-5, 0, 0)); });
        EngineHost.Frame();
        var skull = Object.FindObjectOfType<SkullProjectile>();
        // After one frame a skull has been fired straight left at the player.
        Assert.Equal(Vector2.left, skull.Direction);
        EngineHost.Run(0.3f);
        // 0.3 s later the skull is past x -2.5.
        Assert.True(skull.transform.position.x < -2.5f);
        skull.gameObject.SendMessage("OnTriggerEnter2D", Body(player));
        // The hit takes the skull's 1 damage, leaving 9 health, and it deactivates the skull
        // without destroying it, so the skull stays available to its pool; a puff is left behind.
        Assert.Equal(9, player.GetComponent<Health>().CurrentHealth);
        Assert.False(skull.gameObject.activeSelf);
        Assert.True(skull != null);
        Assert.NotNull(GameObject.Find("Puff(Clone)"));
    }

    /// <summary>
    /// A player at x 5 is behind the shooter and one at x -15 is out of its range, and in 1.5 s
    /// neither draws a skull.
    /// </summary>
    [Theory]
    [InlineData(5f)]   // behind it
    [InlineData(-15f)] // out of range
    public void SkullShooterHoldsFireAtAPlayerBehindItOrOutOfRange(float playerX)
    {
        Scene(() => { Shooter(); return MenuTests.PlayerLevel(new Vector3(playerX, 0, 0)); });
        EngineHost.Run(1.5f);
        Assert.Null(Object.FindObjectOfType<SkullProjectile>());
    }

    [Fact]
    public void KnightsTradePlacesEachTimeThePoolIsEnabled()
    {
        // Seed 2 fixes both shuffles checked below.
        Random.InitState(2);
        var pool = Scene(() =>
        {
            var p = Ui<KnightPool>("Knights");
            p.knight = new GameObject[3];
            // The knights start at x 0, 1 and 2 in array order, as children of the pool.
            for (int i = 0; i < 3; i++) (p.knight[i] = Make("Knight" + i, p.transform)).transform.position = new Vector3(i, 0, 0);
            return p;
        });
        float[] Places() => pool.knight.Select(k => k.transform.position.x).ToArray();
        // Scene has already enabled the pool once, so first holds the result of the first shuffle.
        var first = Places();
        // Disabling and re-enabling the pool shuffles the same three places again.
        pool.gameObject.SetActive(false);
        pool.gameObject.SetActive(true);
        // With seed 2 the first enable gives 1, 0, 2 and the second gives 2, 0, 1, so each enable
        // permutes the knights' current places.
        Assert.Equal(new[] { 1f, 0f, 2f }, first);
        Assert.Equal(new[] { 2f, 0f, 1f }, Places());
    }

    static DialogueZone Zone(bool always)
    {
        // The zone fades the prefab's CanvasGroup alpha and fills in its four UI parts.
        var prefab = Prefab("Dialogue");
        prefab.AddComponent<CanvasGroup>();
        var box = prefab.AddComponent<DialogueBox>();
        box.FirstDialogueText = Ui<Text>("First", prefab.transform);
        box.DialogueText = Ui<Text>("Main", prefab.transform);
        box.ButtonA = Ui<Image>("ButtonA", Make("Button", prefab.transform).transform);
        box.buttonBG = Ui<Image>("ButtonBg", prefab.transform);
        var zone = Make("Zone").AddComponent<DialogueZone>();
        zone.gameObject.AddComponent<BoxCollider2D>();
        zone.transform.position = new Vector3(3, 1, 0);
        zone.AlwaysShowPrompt = always;
        zone.DialoguePrefab = prefab;
        zone.PromptRelativePosition = new Vector3(0, 2, 0);
        // The source holds a backslash followed by n, and the box shows it as a real line break,
        // "Press" over "A".
        zone.firstText = "Press\\nA";
        zone.buttonSprite = new Sprite();
        // The rotate value of 90 turns the button image to 90 degrees on z, and isShowButtonBg
        // false leaves the background with alpha 0.
        zone.rotate = 90;
        zone.isShowButtonBg = false;
        return zone;
    }

    [Fact]
    public void DialoguePromptFadesInWhenThePlayerEntersAndIsGoneAfterTheyLeave()
    {
        CharacterBehaviorOnline player = null;
        var zone = Scene(() => { player = MenuTests.PlayerLevel(Vector3.zero); return Zone(false); });
        // No box exists until the player enters.
        Assert.Null(Object.FindObjectOfType<DialogueBox>());
        zone.gameObject.SendMessage("OnTriggerEnter2D", Body(player));
        var box = zone.GetComponentInChildren<DialogueBox>();
        Assert.Equal("Press\nA", box.FirstDialogueText.text);
        Assert.False(box.DialogueText.gameObject.activeSelf);
        Assert.Same(zone.buttonSprite, box.ButtonA.sprite);
        Assert.Equal(90f, box.ButtonA.transform.localEulerAngles.z, 3);
        Assert.Equal(0f, box.buttonBG.color.a);
        // The box sits at the zone's (3, 1, 0) plus PromptRelativePosition (0, 2, 0), which is (3,
        // 3, 0).
        Assert.Equal(new Vector3(3, 3, 0), box.transform.position);
        var group = box.GetComponent<CanvasGroup>();
        // The fade-in is complete within 0.3 s.
        EngineHost.Run(0.3f);
        Assert.Equal(1f, group.alpha);

        zone.gameObject.SendMessage("OnTriggerExit2D", Body(player));
        // After the player leaves, the fade-out reaches 0 within 0.25 s, and the box is destroyed
        // by 0.35 s.
        EngineHost.Run(0.25f);
        Assert.Equal(0f, group.alpha);
        EngineHost.Run(0.1f);
        Assert.True(box == null);
    }

    [Fact]
    public void AnAlwaysShownPromptNeedsNoPlayerIsNeverDoubledAndStaysWhenTheyLeave()
    {
        CharacterBehaviorOnline player = null;
        var zone = Scene(() => { player = MenuTests.PlayerLevel(Vector3.zero); return Zone(true); });
        // With AlwaysShowPrompt, entering makes no second box and leaving removes none, so exactly
        // one remains after 0.5 s.
        zone.gameObject.SendMessage("OnTriggerEnter2D", Body(player));
        zone.gameObject.SendMessage("OnTriggerExit2D", Body(player));
        EngineHost.Run(0.5f);
        Assert.Single(Object.FindObjectsOfType<DialogueBox>());
    }

    // Records what the FSM calls; the first one can send an event from its update.
    class Step : FSMAction
    {
        readonly string name;
        readonly List<string> log;
        public string send;
        public Step(FSMState s, string n, List<string> l) : base(s) { name = n; log = l; }
        public override void OnEnter() => log.Add(name + " enter");
        public override void OnExit() => log.Add(name + " exit");
        /// <summary>
        /// Only an action with send set raises an event, and it does so after logging its update,
        /// so its update shows in the log before the exits.
        /// </summary>
        public override void OnUpdate() { log.Add(name + " update"); if (send != null) GetOwner().SendEvent(send); }
    }

    [Fact]
    public void FsmFollowsOnlyItsTransitionsAndLeavesBeforeEntering()
    {
        var log = new List<string>();
        var fsm = new FSM("test");
        var a = fsm.AddState("A");
        var b = fsm.AddState("B");
        // On A's first update a1 sends Go and a2 sends nothing; b also sends Go, but B has no
        // transition for it.
        a.AddAction(new Step(a, "a1", log) { send = "Go" });
        a.AddAction(new Step(a, "a2", log));
        b.AddAction(new Step(b, "b", log) { send = "Go" });
        a.AddTransition("Go", b);
        fsm.Start("A");
        fsm.Update();
        fsm.Update();
        // Start enters both A actions in order, and the first Update runs a1, whose Go leaves A
        // before a2 updates; both A actions exit before b enters, and the second Update runs b,
        // whose Go is ignored.
        Assert.Equal(new[] { "a1 enter", "a2 enter", "a1 update", "a1 exit", "a2 exit", "b enter", "b update" }, log);
    }
}
