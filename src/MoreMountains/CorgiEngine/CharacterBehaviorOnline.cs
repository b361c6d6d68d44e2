/*
 * Drives one player character each frame from the local copy, which is the only copy that reads
 * input and dies. That copy has no PhotonView or one owned by this client, and Start registers it
 * as GameManager.Instance.Player, the character LevelManager respawns. Update turns the horizontal
 * axis into controller speed and jumps when grounded. It also forwards the aim axes and the phases
 * of the fire button to an ICharacterShoot on the same object, if there is one. When another
 * player's axe touches the local copy, the axe is destroyed and an RPC makes every copy run a
 * FreezeTime-second coroutine that keeps isFrezze set. Die goes to LevelManager, and RespawnAt
 * later puts the character back at a checkpoint with full health.
 */
using System.Collections;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// The player's character, on line (with a PhotonView) and off line (without one). Only the
    /// local player's copy reads input (none while the game is stopped) and dies; a freeze reaches every copy.
    /// </summary>
    public class CharacterBehaviorOnline : Photon.PunBehaviour, ICharacterBehavior
    {
        public CharacterBehaviorState BehaviorState { get; } = new CharacterBehaviorState();
        public CharacterBehaviorPermissions Permissions { get; } = new CharacterBehaviorPermissions();
        public Transform PlayerTransform { get { return transform; } }

        public float WalkSpeed = 8f;
        public float JumpForce = 12f;
        /// Seconds an axe thrown by another player keeps this orc frozen.
        public float FreezeTime = 3f;
        public bool isFrezze;
        public bool isEndGame;
        public bool disableInPut;

        private CorgiController _controller;

        /// <summary>
        /// True when there is no PhotonView (playing off line) or when this client owns the view;
        /// the component is looked up again on every call.
        /// </summary>
        private bool IsLocal
        {
            get
            {
                var view = GetComponent<PhotonView>();
                return view == null || view.isMine;
            }
        }

        void Awake()
        {
            _controller = GetComponent<CorgiController>();
        }

        void Start()
        {
            if (IsLocal)
                GameManager.Instance.Player = this;
        }

        void Update()
        {
            // Input stays ignored while GameManager.IsStop holds, and PhotonMultiplayerGame's
            // start RPC clears it when the race begins.
            if (!IsLocal || disableInPut || isEndGame || BehaviorState.IsDead || GameManager.Instance.IsStop)
                return;
            // While frozen, the character is held still and can neither jump nor shoot, because
            // the method returns before reading those buttons.
            if (isFrezze)
            {
                SetHorizontalMove(0);
                return;
            }
            float horizontal = Input.GetAxis("Horizontal");
            SetHorizontalMove(horizontal);
            if (Input.GetButtonDown("Jump") && _controller.State.IsGrounded)
                _controller.SetVerticalForce(JumpForce);

            var shoot = GetComponent<ICharacterShoot>();
            if (shoot == null)
                return;
            shoot.SetHorizontalMove(horizontal);
            shoot.SetVerticalMove(Input.GetAxis("Vertical"));
            // On the frame the button goes down only ShootOnce runs, and on later held frames
            // ShootStart runs every frame; the release test below stands apart from this chain.
            if (Input.GetButtonDown("Fire"))
                shoot.ShootOnce();
            else if (Input.GetButton("Fire"))
                shoot.ShootStart();
            if (Input.GetButtonUp("Fire"))
                shoot.ShootStop();
        }

        /// <summary>
        /// Walks at value times WalkSpeed, facing the way it goes.
        /// </summary>
        public void SetHorizontalMove(float value)
        {
            _controller.SetHorizontalForce(value * WalkSpeed);
            // The product is negative when the input's sign differs from the facing sign of
            // scale.x: value -1 with scale.x 1 gives -1, so x becomes -1 and the shooter flips
            // too. A value of 0 never flips.
            if (value * transform.localScale.x < 0)
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                var shoot = GetComponent<ICharacterShoot>();
                if (shoot != null)
                    shoot.Flip();
            }
        }

        public void JumpEnd(float force)
        {
            _controller.SetVerticalForce(force);
        }

        /// <summary>
        /// Reached from Health by SendMessage; the revive panel opens through the LevelManager.
        /// </summary>
        public void Die()
        {
            // Remote copies, UnDying characters and an already dead one ignore the call, so
            // KillPlayer runs once per death.
            if (!IsLocal || BehaviorState.UnDying || BehaviorState.IsDead)
                return;
            BehaviorState.IsDead = true;
            // Stops movement; Update then skips all input until RespawnAt clears IsDead.
            _controller.SetForce(Vector2.zero);
            LevelManager.Instance.KillPlayer();
        }

        public void RespawnAt(Transform point)
        {
            transform.position = point.position;
            BehaviorState.IsDead = false;
            var health = GetComponent<Health>();
            // Refilled to InitialHealth, so damage after the respawn counts from full health.
            if (health != null)
                health.CurrentHealth = health.InitialHealth;
            gameObject.SetActive(true);
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            var axe = collider.GetComponent<AxeOnline>();
            // Only the local copy reacts, so one RPC goes out per hit; an axe whose projectile
            // Owner is this object was thrown by this character and is ignored.
            if (axe == null || !IsLocal || axe.GetComponent<SimpleProjectile>().Owner == gameObject)
                return;
            axe.DestroyAxe();
            // PhotonTargets.All runs RpcFreeze on every client's copy of this character, this one
            // included.
            photonView.RPC("RpcFreeze", PhotonTargets.All);
        }

        [PunRPC]
        void RpcFreeze()
        {
            StartCoroutine(Freeze());
        }

        /// <summary>
        /// Each hit starts its own coroutine, so the first one to finish clears the flag: two hits
        /// 1 s apart with FreezeTime 3 unfreeze at 3 s, not 4.
        /// </summary>
        IEnumerator Freeze()
        {
            isFrezze = true;
            yield return new WaitForSeconds(FreezeTime);
            isFrezze = false;
        }
    }
}
