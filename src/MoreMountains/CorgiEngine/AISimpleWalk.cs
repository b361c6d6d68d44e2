using System.Collections;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// A monster that walks through its CorgiController and turns around at walls; it is reset
    /// when the player respawns.
    /// </summary>
    public class AISimpleWalk : BaseMonster, IPlayerRespawnListener
    {
        public float Speed = 4f;
        public bool GoesRightInitially = true;
        public bool AvoidFalling;
        public bool CanJump;
        public float timeLoopJump = 1f;
        public float JumpForce = 10f;
        /// While above 0 the walker stands still, counting it down.
        public float StopTime;
        /// Spawned walkers are destroyed instead of reset.
        public bool isSpawned;
        public bool isWait;

        protected CorgiController _controller;
        protected Animator _animator;
        protected Vector2 _direction;
        protected Vector2 _initialDirection;
        protected Vector3 _initialScale;
        protected Vector3 _startPosition;

        protected virtual void Start()
        {
            _controller = GetComponent<CorgiController>();
            _animator = GetComponent<Animator>();
            _direction = _initialDirection = GoesRightInitially ? Vector2.right : Vector2.left;
            _initialScale = transform.localScale;
            _startPosition = transform.position;
        }

        protected override void Update()
        {
            if (IsDie)
                return;
            if (StopTime > 0)
            {
                StopTime -= Time.deltaTime;
                return;
            }
            _controller.SetHorizontalForce(_direction.x * Speed);
            CheckForWalls();
            if (AvoidFalling)
                CheckForHoles();
            if (_animator != null)
                UpdateAnimator();
            base.Update();
        }

        /// <summary>
        /// Stands for the given time, then jumps.
        /// </summary>
        public IEnumerator WaitingForJump(float time)
        {
            isWait = true;
            yield return new WaitForSeconds(time);
            isWait = false;
            _controller.SetVerticalForce(JumpForce);
        }

        public void CheckForWalls()
        {
            if ((_direction.x < 0 && _controller.State.IsCollidingLeft) || (_direction.x > 0 && _controller.State.IsCollidingRight))
            {
                _direction = -_direction;
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        }

        /// <summary>
        /// No ground can be probed here (no physics), so no hole is ever found.
        /// </summary>
        public void CheckForHoles()
        {
        }

        public void UpdateAnimator()
        {
            _animator.SetBool("Grounded", _controller.State.IsGrounded);
        }

        /// <summary>
        /// Nothing culls here: the walker always counts as seen.
        /// </summary>
        public bool isVisible()
        {
            return true;
        }

        public void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, ICharacterBehavior player)
        {
            Reset();
        }

        public Vector2 getDirection()
        {
            return _direction;
        }

        public void SetDirection(Vector2 direction)
        {
            _direction = direction;
        }
    }
}
