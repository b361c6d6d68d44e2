// Stand-in for the Corgi Engine (used as it is): the character controller (plain: moves its transform by its speed, no physics), character state and permissions, checkpoints.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class CorgiControllerState
    {
        /// <summary>
        /// Nothing in this stub updates it, so it stays true and a jump is allowed at any time; the
        /// Corgi Engine sets it from ground checks.
        /// </summary>
        public bool IsGrounded = true;
        public bool IsCollidingLeft, IsCollidingRight, IsCollidingAbove, IsCollidingBelow;
    }

    public class CorgiController : MonoBehaviour
    {
        public Vector2 Speed;
        public CorgiControllerState State = new CorgiControllerState();
        public bool CollisionsEnabled = true;

        public void SetForce(Vector2 force) => Speed = force;
        public void SetHorizontalForce(float x) => Speed.x = x;
        public void SetVerticalForce(float y) => Speed.y = y;
        public void SetSpeed(Vector2 speed) => Speed = speed;
        public void SetHorizontalVelocity(float x) => Speed.x = x;
        public void CollisionsOn() => CollisionsEnabled = true;
        public void CollisionsOff() => CollisionsEnabled = false;
        public void ResetParameters() { } // no physics parameters here

        /// <summary>
        /// Moves by Speed with no gravity or collision checks, unlike the Corgi Engine controller.
        /// </summary>
        protected virtual void Update() => transform.Translate(Speed * Time.deltaTime, Space.World);
    }

    public class CharacterBehaviorState
    {
        public enum FiringDirections { Up, UpRight, Right, DownRight, Down }

        public bool IsDead, UnDying, Firing, FiringStop;
        public bool CanShoot = true, CanMoveFreely = true;
        public FiringDirections FiringDirection = FiringDirections.Right;
    }

    public class CharacterBehaviorPermissions
    {
        public bool ShootEnabled = true;
    }

    public class CheckPoint : MonoBehaviour { }

    public interface IPlayerRespawnListener
    {
        void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, ICharacterBehavior player);
    }
}
