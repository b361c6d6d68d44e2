/*
 * Runs a boss as a five-state machine that loops through rising, idling high, diving, idling low
 * and standing at a side anchor, and fires pooled projectiles along the way. Each state holds the
 * same SandKing and reads its findtarget flag. A dive that reaches the bottom sets the flag, a
 * finished stand clears it, and each flight picks homing or shooting from it. Once IsDie is set
 * the machine stops, and Die shows a bonus panel five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using Common.FSM;

public class SandKing : BaseMonster
{
    /// <summary>
    /// Random.Range with ints excludes the top, so with 5 the FlyUp reappearance x is 27 plus
    /// -5..4, which gives 22 to 31.
    /// </summary>
    [SerializeField] [Range(5, 10)] [Header("Config")] private int rangeApeear;
    [SerializeField] private Transform marker;
    [SerializeField] private Transform soildBreak;
    [SerializeField] private Transform left;
    [SerializeField] private Transform right;
    private Vector3 markerPositionDefault;
    public float Speed = 7f;
    public SimpleObjectPooler thronePooler;
    public SimpleObjectPooler sandPooler;
    public Transform shootPosition;
    public Animator animator;
    public BoxCollider2D collider2D;
    public BoxCollider2D colliderStand;
    private float cooldown = 1f;
    /// <summary>
    /// Dives end at or below bottomPosition and climbs at or above topPosition. At the default
    /// Speed of 7 the 46-unit trip takes about 6.6 seconds.
    /// </summary>
    private float bottomPosition = -14;
    private float topPosition = 32f;
    /// <summary>
    /// Starts false, so the first climb shoots sand. It stays true from the end of a dive until a
    /// stand finishes.
    /// </summary>
    public bool findtarget = false;
    #region FSM

    private FSM fsm;
    private FSMState FlyUpState;
    private FSMState FlyDownState;
    private FSMState IdleUpState;
    private FSMState IdleDownState;
    private FSMState StandState;
    private FlyUpAction flyUpAction;
    private FlyDownAction flyDownAction;
    private IdleAction idleUpAction;
    private IdleAction idleDownAction;
    private StandAction standAction;
    #endregion

    [Header("Sound")] public AudioClip appearSound;
    public AudioClip attackSound;
    public AudioClip flySound;

    void Start()
    {
        // Fades the marker to half alpha over half a second, looping forever and restarting each
        // cycle.
        marker.GetComponent<SpriteRenderer>().DOFade(.5f, .5f).SetLoops(-1, LoopType.Restart);
        markerPositionDefault = marker.position;

        #region FSM

        fsm = new FSM("AITest FSM Two");

        FlyUpState = fsm.AddState("FlyUpState");
        FlyDownState = fsm.AddState("FlyDownState");
        IdleUpState = fsm.AddState("IdleUpState");
        IdleDownState = fsm.AddState("IdleDownState");
        StandState = fsm.AddState("StandState");

        flyUpAction = new FlyUpAction(FlyUpState);
        flyDownAction = new FlyDownAction(FlyDownState);
        idleUpAction = new IdleAction(IdleUpState);
        idleDownAction = new IdleAction(IdleDownState);
        standAction = new StandAction(StandState);
        FlyUpState.AddAction(flyUpAction);
        FlyDownState.AddAction(flyDownAction);
        IdleUpState.AddAction(idleUpAction);
        IdleDownState.AddAction(idleDownAction);
        StandState.AddAction(standAction);

        // The loop runs IdleUp to Stand or FlyUp, Stand to FlyUp, FlyUp to IdleDown, IdleDown to
        // FlyDown, and FlyDown back to IdleUp.
        FlyUpState.AddTransition("ToIdleDown", IdleDownState);
        FlyDownState.AddTransition("ToIdleUp", IdleUpState);
        IdleDownState.AddTransition("FlyDown", FlyDownState);
        IdleUpState.AddTransition("FlyUp", FlyUpState);
        IdleUpState.AddTransition("Stand", StandState);
        StandState.AddTransition("FlyUp", FlyUpState);
        flyUpAction.Init(this, "ToIdleDown");
        flyDownAction.Init(this, "ToIdleUp");
        // IdleUp waits 3 seconds and then picks Stand or FlyUp with equal odds. IdleDown waits 1
        // second and always dives.
        idleUpAction.Init(3f, new string[] { "Stand", "FlyUp" });
        idleDownAction.Init(1f, new string[] { "FlyDown" });
        standAction.Init(this, "FlyUp");
        fsm.Start("IdleUpState");
        #endregion
    }

    protected override void Update()
    {
        // Once dead the machine is no longer updated, so no state moves the boss or fires.
        if (!IsDie)
        {
            fsm.Update();
        }
    }

    public override void Reset()
    {

    }

    #region SKILL

    public void ShowMaker(Vector3 position)
    {
        marker.position = position;
        marker.gameObject.SetActive(true);
    }

    public void HideMarker()
    {
        marker.gameObject.SetActive(false);
    }

    public void Shoot(Vector3 direction, Vector3 rotate)
    {
        // Each call takes an object from the pool, activates it, and places it at shootPosition
        // with the given rotation before Initialize.
        var throne = thronePooler.GetPooledGameObject().GetComponent<SimpleProjectile>();
        throne.gameObject.SetActive(true);
        throne.transform.position = shootPosition.position;
        throne.transform.eulerAngles = rotate;
        throne.Initialize(this.gameObject, direction, Vector2.one * 3f);
    }

    public void ShootSand(Vector3 initpos,Vector3 direction, Vector3 rotate)
    {
        // Sand starts at the position passed in rather than at shootPosition. The states pass the
        // boss's x at height 3.27.
        var sand = sandPooler.GetPooledGameObject().GetComponent<SimpleProjectile>();
        sand.gameObject.SetActive(true);
        sand.transform.position = initpos;
        sand.Initialize(this.gameObject, direction, Vector2.one * 3f);
    }

    #endregion

    public override void Die()
    {
        base.Die();
        IsDie = true;
        // The damage component is optional, and when present it is disabled.
        var give = GetComponent<GiveDamageToPlayer>();
        if (give != null)
        {
            give.enabled = false;
        }
        animator.SetBool("Die", true);
        StartCoroutine(Wait());
        PlayDieSound();
        // Snaps the body to height 2.5 and sets the y scale to 1, which undoes the upside-down
        // scale a dive applies.
        transform.position = new Vector3(transform.position.x, 2.5f, 0);
        transform.localScale = new Vector3(transform.localScale.x, 1f, 1f);
    }
    IEnumerator Wait()
    {
        // Five seconds after death the bonus boss panel is shown through the GUI manager.
        yield return new WaitForSeconds(5f);
        GUIManager.Instance.ShowBonusBossPanel();

    }

    public override void TakeDamage()
    {
        base.TakeDamage();
        Color flickerColor = new Color32(255,20,20,255);
        // With a 0.02 second step, each of the 10 cycles takes 0.04 seconds, so a hit flickers for
        // about 0.4 seconds.
        StartCoroutine(Flicker(Color.white, flickerColor, 0.02f));
    }
    protected virtual IEnumerator Flicker(Color initialColor, Color flickerColor, float flickerSpeed)
    {
        // Only a Spine skeleton renderer is tinted. Without one the coroutine ends at once.
        if(GetComponent<Spine.Unity.SkeletonRenderer>()!=null )
        {
            for (int i = 0; i < 10; i++)
            {
                GetComponent<Spine.Unity.SkeletonRenderer>().skeleton.SetColor(initialColor);
                yield return new WaitForSeconds(flickerSpeed);
                GetComponent<Spine.Unity.SkeletonRenderer>().skeleton.SetColor(flickerColor);
                yield return new WaitForSeconds(flickerSpeed);
            }
            GetComponent<Spine.Unity.SkeletonRenderer>().skeleton.SetColor(initialColor);

        }
    }
    #region STATES

    /// <summary>
    /// Counts down wait seconds from each entry, then sends a random event from its list.
    /// </summary>
    public class IdleAction : FSMAction
    {
        public IdleAction(FSMState owner) : base(owner)
        {
        }

        #region FIELDS
        private float wait;
        private float cooldown;
        string[] finishEvent;
        #endregion

        public void Init(float wait, string[] finishEvent)
        {
            this.wait = wait;
            this.finishEvent = finishEvent;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            cooldown = wait;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            cooldown -= Time.deltaTime;
            // Once the countdown reaches zero, an event is sent on each update that runs in this
            // state.
            if (cooldown <= 0)
            {
                if (finishEvent != null)
                {
                    // Int Range excludes the upper bound, so with two events r is 0 or 1 with
                    // equal odds.
                    var r = Random.Range(0, finishEvent.Length);
                    GetOwner().SendEvent(finishEvent[r]);
                }
            }

        }

    }

    /// <summary>
    /// Rising phase. With findtarget set, the boss reappears at a random x near 27 under a marker
    /// and just climbs. Otherwise it climbs from where it is and fires up to three aimed sand
    /// shots.
    /// </summary>
    public class FlyUpAction : FSMAction
    {
        public FlyUpAction(FSMState owner) : base(owner)
        {
        }

        #region FIELDS
        private SandKing sandking;
        string finishEvent;
        float cooldownShoot;
        private int timeShoot;
        #endregion

        public void Init(SandKing sandking, string finishEvent = null)
        {
            this.sandking = sandking;
            this.finishEvent = finishEvent;
        }

        public override void OnEnter()
        {
            sandking.animator.SetBool("Fly", true);
            SoundManager.Instance.PlayOneShot(sandking.flySound, 1f);
            sandking.transform.localScale = Vector3.one;
            if (sandking.findtarget)
            {
                var x = Random.Range(-sandking.rangeApeear, sandking.rangeApeear);
                sandking.transform.position = new Vector3(27 + x, sandking.transform.position.y, 0);
                sandking.ShowMaker(new Vector3(sandking.transform.position.x, 2.3f, 0));

            }
            // The main collider is off while flying, and colliderStand takes its tall shape, which
            // StandAction later shortens.
            sandking.collider2D.enabled = false;
            timeShoot = 3;
            // A zero cooldown makes the first sand shot fire on the first update.
            cooldownShoot = 0f;
            sandking.colliderStand.size = new Vector2(2.827867f, 10.2278f);
            sandking.colliderStand.offset = new Vector2(-0.1970024f, 5.248996f);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (sandking.findtarget)
            {
                sandking.transform.position += Vector3.up * Time.deltaTime * sandking.Speed;
            }
            else
            {
                cooldownShoot -= Time.deltaTime;
                if (timeShoot > 0 && cooldownShoot <= 0f)
                {
                    // Aims from the boss's x at height 3.27 toward the player, and the shot spawns
                    // at that same point.
                    var direction = GameManager.Instance.Player.PlayerTransform.position - new Vector3(sandking.transform.position.x,3.27f);
                   
                    sandking.ShootSand(new Vector3(sandking.transform.position.x,3.27f), direction.normalized, new Vector3(0, 0, -45));
                    // Shots come 1.5 seconds apart, so at most three fire during the climb, at
                    // about 0, 1.5 and 3 seconds.
                    cooldownShoot = 1.5f;
                    timeShoot--;
                }
                sandking.transform.position += Vector3.up * Time.deltaTime * sandking.Speed ;
            }
            
            if (sandking.transform.position.y >= sandking.topPosition)
            {
                sandking.HideMarker();
                Finish();
            }

        }
        void Finish()
        {
            if (!string.IsNullOrEmpty(finishEvent))
            {
                GetOwner().SendEvent(finishEvent);
            }
        }
    }

    /// <summary>
    /// Diving phase: the boss is flipped upside down and fires four pairs of projectiles, down-left
    /// and down-right, while it falls.
    /// </summary>
    public class FlyDownAction : FSMAction
    {
        public FlyDownAction(FSMState owner) : base(owner)
        {
        }

        #region FIELDS
        private SandKing sandking;
        string finishEvent;
        float cooldownShoot = 1f;
        private int timeShoot = 4;
        #endregion

        public void Init(SandKing sandking, string finishEvent = null)
        {
            this.sandking = sandking;
            this.finishEvent = finishEvent;
        }

        public override void OnEnter()
        {
            sandking.transform.localScale = new Vector3(1, -1, 1);
            if (sandking.findtarget)
            {
                // With findtarget set, the boss lines up over the player's current x and marks the
                // landing point. Otherwise it dives from its current x.
                sandking.transform.position = new Vector3(GameManager.Instance.Player.PlayerTransform.position.x, sandking.transform.position.y, 0);
                sandking.ShowMaker(new Vector3(GameManager.Instance.Player.PlayerTransform.position.x, 2.3f, 0));
            }
            timeShoot = 4;
            // Aimed dives open fire after 0.5 seconds and repeat every 0.3. Unaimed dives fall
            // twice as fast and use 0.1 then 0.15, so their four pairs fire at about 0.1, 0.25,
            // 0.4 and 0.55 seconds.
            cooldownShoot = .5f;
            if(!sandking.findtarget)
            {
                cooldownShoot = .1f;
            }
            sandking.animator.SetBool("Fly", true);
            sandking.collider2D.enabled = false;
            sandking.colliderStand.size = new Vector2(2.827867f, 10.2278f);
            sandking.colliderStand.offset = new Vector2(-0.1970024f, 5.248996f);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            cooldownShoot -= Time.deltaTime;
            if (sandking.findtarget)
            {
                sandking.transform.position += Vector3.down * Time.deltaTime * sandking.Speed;
            }
            else
            {
                sandking.transform.position += Vector3.down * Time.deltaTime * sandking.Speed*2;
            }

            if (timeShoot > 0 && cooldownShoot <= 0f)
            {
                sandking.Shoot(Vector3.down+Vector3.left, new Vector3(0, 0, -45));
                sandking.Shoot(Vector3.down + Vector3.right, new Vector3(0, 0, 45));
                cooldownShoot = .3f;
                if(!sandking.findtarget)
                {
                    cooldownShoot = .15f;
                }
                timeShoot--;
            }
            if (sandking.transform.position.y <= sandking.bottomPosition)
            {
                // Reaching the bottom sets findtarget, so later climbs and dives home in until a
                // stand clears it.
                sandking.findtarget = true;
                sandking.animator.SetBool("Fly", false);
                sandking.HideMarker();
                Finish();
            }

        }
        void Finish()
        {
            if (!string.IsNullOrEmpty(finishEvent))
            {
                GetOwner().SendEvent(finishEvent);
            }
        }
    }

    /// <summary>
    /// Standing phase: the boss appears at the left or right anchor and keeps its colliders off for
    /// one second. It then fires three aimed sand shots three seconds apart and leaves through
    /// FlyUp.
    /// </summary>
    public class StandAction : FSMAction
    {
        public StandAction(FSMState owner) : base(owner)
        {
        }

        #region FIELDS
        private SandKing sandking;
        string finishEvent;
        private bool isRight;
        float cooldownShoot = 3f;
        private int timeShoot = 3;
        float colliderCooldown;
        #endregion

        public void Init(SandKing sandking, string finishEvent = null)
        {
            this.sandking = sandking;
            this.finishEvent = finishEvent;
        }

        public override void OnEnter()
        {

            // Random.Range(-1, 1) on ints returns -1 or 0, and Sign(0) is 1, so each side is
            // picked with equal odds.
            float side = Mathf.Sign(Random.Range(-1, 1));
            isRight = side > 0;
            if (isRight)
            {
                sandking.transform.localScale = new Vector3(1, 1, 1);
                 sandking.transform.position = sandking.right.position;
            }

            else
            {
                sandking.transform.localScale = new Vector3(-1, 1, 1);
                 sandking.transform.position = sandking.left.position;
            }

            sandking.collider2D.enabled = true;
            sandking.animator.SetTrigger("Appear");
            SoundManager.Instance.PlayOneShot(sandking.appearSound, 1f);
            timeShoot = 3;
            cooldownShoot = 3f;
            sandking.ShowMaker(new Vector3(sandking.transform.position.x, 2.3f, 0));
            // The shorter colliderStand shape is for standing. Both colliders stay off until
            // colliderCooldown has run for one second, after which they are switched on every
            // update.
            sandking.colliderStand.size = new Vector2(2.82786f, 5.305336f);
            sandking.colliderStand.offset = new Vector2(-0.1970024f, 2.787764f);
            sandking.colliderStand.enabled = false;
            sandking.collider2D.enabled = false;
            colliderCooldown = 1f;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            cooldownShoot -= Time.deltaTime;
            colliderCooldown -= Time.deltaTime;
            if(colliderCooldown<=0 )
            {
                sandking.colliderStand.enabled = true;
                sandking.collider2D.enabled = true;
            }
            // Shots fire at 3, 6 and 9 seconds after entry.
            if (timeShoot > 0 && cooldownShoot <= 0f)
            {
                SoundManager.Instance.PlayOneShot(sandking.attackSound, 1f);
                sandking.animator.SetTrigger("Attack");
                 var direction = GameManager.Instance.Player.PlayerTransform.position-new Vector3(sandking.transform.position.x, 3.27f);
                   
                 sandking.ShootSand(new Vector3(sandking.transform.position.x, 3.27f), direction.normalized, new Vector3(0, 0, -45));
                cooldownShoot = 3f;
                timeShoot--;
            }
            // After the third shot the 3-second cooldown must run out again, so the stand lasts
            // about 12 seconds before findtarget is cleared and the boss flies up.
            if (timeShoot <= 0 && cooldownShoot <= 0f)
            {
                sandking.findtarget = false;
                sandking.HideMarker();
                Finish();

            }

        }
        void Finish()
        {
            if (!string.IsNullOrEmpty(finishEvent))
            {
                GetOwner().SendEvent(finishEvent);
            }
        }
    }
    #endregion


}
