using System;
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Add this component to a Character and it'll be able to shoot weapons
    /// </summary>
    public class CharacterShootOnline : Photon.PunBehaviour, ICharacterShoot
    {
        /// The weapon the character is equipped with initially
        public Weapon InitialWeapon;
        /// The attachment the weapon will be positioned at
        public Transform WeaponAttachment;
        /// sets to true if the character should shoot only four directions (up, down, left, right) instead of 8
        public bool EightDirectionShooting = true;
        /// Forces strict 8 direction shooting. If you release fire mid-air and haven't released the stick you might keep it in some awkward angle
        public bool StrictEightDirectionShooting = true;
        /// the current weapon the character is equipped with
        protected Weapon _weapon;
        protected float _fireTimer;
        
        protected float _horizontalMove;
        protected float _verticalMove;
        protected ICharacterBehavior _characterBehavior;
        protected CorgiController _controller;

        public AudioClip attack;


        /// <summary>
        /// Initialization
        /// </summary>
        protected virtual void Start()
        {
            _characterBehavior = GetComponent<ICharacterBehavior>();
            _controller = GetComponent<CorgiController>();

            if (WeaponAttachment == null)
            {
                WeaponAttachment = this.transform;
            }
            ChangeWeapon(InitialWeapon);
        }

        /// <summary>
        /// Makes the character fire a projectile (one shot per button press only, releasing and pressing again will trigger another shot) based on the currentweapon 
        /// </summary>
        public virtual void ShootOnce()
        {
            // The RPC goes out only when p_ShootOne reports true. It carries this character's
            // position and owner ID so receivers can check who is asking.
            if (p_ShootOne()) { photonView.RPC("RpcShootOne", PhotonTargets.Others, transform.position, photonView.ownerId); }
        }

        private void CmdShootOne(Vector3 pos, int requesterID)
        {
            // This applies only on another player's copy of the character. The owner's own copy
            // skips it and only forwards the request.
            if (photonView.ownerId == requesterID)
                if (!photonView.isMine)
                {
                    transform.position = pos;
                    p_ShootOne();
                }
            RpcShootOne(pos, requesterID);
        }
        public void RpcShootOne(Vector3 pos, int requesterID)
        {
            // A remote copy snaps to the shooter's position and runs the same permission checks.
            // It never spends axes or spawns anything, because FireProjectile runs only on the
            // owner.
            if (photonView.ownerId == requesterID)
                if (!photonView.isMine)
                {
                    transform.position = pos;
                    p_ShootOne();
                }
        }

        [PunRPC]
        private void RpcShootOne(Vector3 pos, int requesterID, PhotonMessageInfo info)
        {
            // A request is applied only if the sender is the player named in it. Messages with no
            // sender are dropped too.
            if (info.sender == null || info.sender.ID != requesterID)
            {
                return;
            }
            RpcShootOne(pos, requesterID);
        }

        /// <summary>
        /// True means other players should hear about the shot. On the owner that happens only when
        /// an axe was spent; on other copies it happens once the checks pass.
        /// </summary>
        private bool p_ShootOne()
        {
            // if the Shoot action is enabled in the permissions, we continue, if not we do nothing
            if (!_characterBehavior.Permissions.ShootEnabled || _characterBehavior.BehaviorState.IsDead)
            {
                return false;
            }

            if (!_characterBehavior.BehaviorState.CanShoot)
            {
                // Refusing a shot also resets the firing direction to Right.
                _characterBehavior.BehaviorState.FiringDirection = CharacterBehaviorState.FiringDirections.Right;
                return false;
            }

            // if the character is conditioned by something that prevents it from moving freely (like being sticked to a ladder)
            if (!_characterBehavior.BehaviorState.CanMoveFreely)
            {
                return false;
            }

            // we fire the projectile
            if (photonView.isMine)
            {
             
                // With no axes left, nothing is thrown and nothing is sent.
                if (LWDataManager.GetAxe() > 0)
                {
                    // The on-screen count is refreshed through the callback, but the throw below
                    // does not depend on that callback running.
                    LWDataManager.MinusAxe(1, () =>
                    {
                        GUIManager.Instance.RefreshAxes();

                    });

                    FireProjectile();
                    // After a single shot, a held fire button waits a full FireRate before
                    // throwing again.
                    _fireTimer = 0;
                    return true;
                }
                return false;
            }
            return true;

        }

        /// <summary>
        /// Activates the shooting, to be called when the jump button is pressed
        /// </summary>
        public virtual void ShootStart()
        {
            // Unlike ShootOnce, this calls CmdShootStart locally instead of sending a Photon RPC.
            if (p_ShootStart()) { CmdShootStart(transform.position, photonView.ownerId); }
        }

        private void CmdShootStart(Vector3 pos, int requesterID)
        {
            if (photonView.ownerId == requesterID)
                if (!photonView.isMine)
                {
                    transform.position = pos;
                    p_ShootStart();
                }

            RpcShootStart(pos, requesterID);

        }
        public void RpcShootStart(Vector3 pos, int requesterID)
        {
            if (photonView.ownerId == requesterID)
                if (!photonView.isMine)
                {
                    transform.position = pos;
                    p_ShootStart();
                }
        }

        /// <summary>
        /// This is meant to run every frame the button is held. With FireRate 0.25 and deltaTime
        /// 0.02, the timer passes 0.25 on the 13th call (0.26), and that call throws.
        /// </summary>
        private bool p_ShootStart()
        {
            // if the Shoot action is enabled in the permissions, we continue, if not we do nothing
            if (!_characterBehavior.Permissions.ShootEnabled || _characterBehavior.BehaviorState.IsDead)
            {
                return false;
            }

            if (!_characterBehavior.BehaviorState.CanShoot)
            {
                _characterBehavior.BehaviorState.FiringDirection = CharacterBehaviorState.FiringDirections.Right;
                return false;
            }

            // if the character is conditioned by something that prevents it from moving freely (like being sticked to a ladder)
            if (!_characterBehavior.BehaviorState.CanMoveFreely)
            {
                return false;
            }

            // we set our FiringStop state to false, and switch Firing to true
            _characterBehavior.BehaviorState.FiringStop = false;
            // Firing is set and the particles are switched on even when no axe ends up being
            // thrown.
            _characterBehavior.BehaviorState.Firing = true;

            // we trigger our gun's particle systems
            _weapon.SetGunFlamesEmission(true);
            _weapon.SetGunShellsEmission(true);

            // we increment our fire timer
            _fireTimer += Time.deltaTime;
            // we fire the projectile
            if (photonView.isMine) {
                if (LWDataManager.GetAxe() > 0)
                {
                    if (_fireTimer > _weapon.FireRate)
                    {
                        LWDataManager.MinusAxe(1, () =>
                        {
                            GUIManager.Instance.RefreshAxes();
                        });

                        FireProjectile();
                        _fireTimer = 0;

                        return true;

                    }
                }
                // The owner gets false while cooling down or out of axes.
                return false;
            }
            return true;
        }



        /// <summary>
        /// Stops the shooting action so that our character can walk and jump when it's released
        /// </summary>
        public virtual void ShootStop()
        {
            if (p_ShootStop()) { CmdShootStop(transform.position, photonView.ownerId); }
        }

        private void CmdShootStop(Vector3 pos, int requesterID)
        {
            if (photonView.ownerId == requesterID)
                if (!photonView.isMine)
                {
                    transform.position = pos;
                    p_ShootStop();
                }
            RpcShootStop(pos, requesterID);

        }
        public void RpcShootStop(Vector3 pos, int requesterID)
        {
            if (photonView.ownerId == requesterID)
                if (!photonView.isMine)
                {
                    transform.position = pos;
                    p_ShootStop();
                }
        }

        /// <summary>
        /// Dead characters are not excluded here, so firing can still be stopped after death.
        /// </summary>
        private bool p_ShootStop()
        {
            // if the Shoot action is enabled in the permissions, we continue, if not we do nothing
            if (!_characterBehavior.Permissions.ShootEnabled)
            {
                return false;
            }

            if (!_characterBehavior.BehaviorState.CanShoot)
            {
                _characterBehavior.BehaviorState.FiringDirection = CharacterBehaviorState.FiringDirections.Right;
                return false;
            }

            _characterBehavior.BehaviorState.FiringStop = true;
            _characterBehavior.BehaviorState.Firing = false;
            _characterBehavior.BehaviorState.FiringDirection = CharacterBehaviorState.FiringDirections.Right;

            // EmissionModule is a struct, but it writes through to the particle system, so setting
            // enabled on this local copy takes effect.
            ParticleSystem.EmissionModule flameEmission = _weapon.GunFlames.emission;
            flameEmission.enabled = false;
            ParticleSystem.EmissionModule shellEmission = _weapon.GunShells.emission;
            shellEmission.enabled = false;

            return true;

        }

        /// <summary>
        /// Changes the character's current weapon
        /// </summary>
        /// <param name="newWeapon">New weapon.</param>
        public virtual void ChangeWeapon(Weapon newWeapon)
        {
            // At Start, _weapon is still null, so ShootStop is skipped the first time.
            if (_weapon != null)
            {
                // we stop shooting so the current weapon is put down nicely
                ShootStop();
            }

            // we store and instantiate the new weapon
            _weapon = Instantiate(newWeapon, WeaponAttachment.transform.position, WeaponAttachment.transform.rotation);
            _weapon.transform.parent = this.transform;
            _weapon.SetGunFlamesEmission(false);
            _weapon.SetGunShellsEmission(false);
        }

        /// <summary>
        /// Fires a projectile towards the direction the character is facing
        /// </summary>
        protected virtual void FireProjectile()
        {
            // The attack clip plays, and the caller has already spent an axe, before the fire
            // location check can return without spawning anything.
            SoundManager.Instance.PlayOneShot(attack, 1f);
            float horizontalMove = _horizontalMove;
            float verticalMove = _verticalMove;

            if (_weapon.ProjectileFireLocation == null)
            {
                return;
            }

            // When this is false, stick input is ignored and the axe always goes in the faced
            // direction.
            if (!EightDirectionShooting)
            {
                horizontalMove = 0;
                verticalMove = 0;
            }
            if (StrictEightDirectionShooting)
            {
                // Rounding snaps input to -1, 0 or 1. For example, (0.7, 0.4) becomes (1, 0), a
                // straight throw.
                horizontalMove = Mathf.Round(horizontalMove);
                verticalMove = Mathf.Round(verticalMove);
            }

            // Atan2(x, y) measures clockwise from up: (0,1) gives 0, (1,1) gives 45, and (1,0)
            // gives 90.
            float angle = Mathf.Atan2(horizontalMove, verticalMove) * Mathf.Rad2Deg;
            Vector2 firingDirection = Vector2.up;
            // if the character is not moving, we'll shoot in the "last faced direction"

            if ((horizontalMove > -0.1f) && (horizontalMove < 0.1f) && (verticalMove > -0.1f) && (verticalMove < 0.1f))
            {
                bool facingRight = transform.localScale.x > 0;
                angle = facingRight ? 90f : -90f;
            }

            // we set the current firing state - when using a weapon, this state will also set the corresponding weapon animation
            if ((Mathf.Abs(horizontalMove) < 0.1f) && (verticalMove > 0.1f))
            {
                _characterBehavior.BehaviorState.FiringDirection = CharacterBehaviorState.FiringDirections.Up;
            }
            if ((Mathf.Abs(horizontalMove) > 0.1f) && (verticalMove > 0.1f))
            {
                _characterBehavior.BehaviorState.FiringDirection = CharacterBehaviorState.FiringDirections.UpRight;
            }
            if ((Mathf.Abs(horizontalMove) > 0.1f) && (verticalMove < -0.1f))
            {
                _characterBehavior.BehaviorState.FiringDirection = CharacterBehaviorState.FiringDirections.DownRight;
            }
            if ((Mathf.Abs(horizontalMove) < 0.1f) && (verticalMove < -0.1f))
            {
                _characterBehavior.BehaviorState.FiringDirection = CharacterBehaviorState.FiringDirections.Down;
            }
            if (Mathf.Abs(verticalMove) < 0.1f)
            {
                _characterBehavior.BehaviorState.FiringDirection = CharacterBehaviorState.FiringDirections.Right;
            }

            float mirror = transform.localScale.x > 0 ? 1 : -1;
            // Rotating up by -angle gives (1,0) for 90 and (-1,0) for -90.
            firingDirection = Quaternion.Euler(0, 0, -angle) * firingDirection;
            // Both the right-facing (90, mirror 1) and left-facing (-90, mirror -1) cases give 0.
            // The negative x scale already mirrors the gun.
            _weapon.GunRotationCenter.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -angle * mirror + 90));


            // Receivers read this data back by index, so the order of the entries must not change.
            object[] instantiationData = new object[5];
            instantiationData[0] = photonView.ownerId;
            instantiationData[1] = firingDirection;
            instantiationData[2] = _controller.Speed;
            // PhotonNetwork.time is a clock shared by all clients in the room.
            instantiationData[3] = PhotonNetwork.time;
            // playerSkin must be "hat" followed by digits, for example "hat3" gives 3. Anything
            // else makes int.Parse throw after the axe has already been spent.
            instantiationData[4] = int.Parse(Context.playerSkin.Replace("hat", string.Empty));
            // PUN loads this prefab by name from a Resources folder.
            var projectile = PhotonNetwork.Instantiate("AxeProjectileOnline", _weapon.ProjectileFireLocation.position, _weapon.ProjectileFireLocation.rotation, 0, instantiationData).GetComponent<SimpleProjectile>();
            
            FXPlayGunSound();
        }

        /// <summary>
        /// Sets the horizontal move value.
        /// </summary>
        /// <param name="value">Value.</param>
        public virtual void SetHorizontalMove(float value)
        {
            _horizontalMove = value;
        }

        /// <summary>
        /// Sets the vertical move value.
        /// </summary>
        /// <param name="value">Value.</param>
        public virtual void SetVerticalMove(float value)
        {
            _verticalMove = value;
        }

        public virtual void Flip()
        {
            // Flipping runs only on this client and sends nothing to other players.
            p_Flip();
        }

        private void CmdFlip(Vector3 pos, uint requesterID)
        {
            if (photonView.ownerId == requesterID)
                if (!photonView.isMine)
                {
                    transform.position = pos;
                    p_Flip();
                }
            RpcFlip(pos, requesterID);

        }
        public void RpcFlip(Vector3 pos, uint requesterID)
        {
            if (photonView.ownerId == requesterID)
                if (!photonView.isMine)
                {
                    transform.position = pos;
                    p_Flip();
                }
        }

        private void p_Flip()
        {
            // we flip the gunshell and gunflames components
            if (_weapon.GunShells != null)
            {
                // Each call adds 180 degrees, so two calls restore the original rotation. Calls
                // must stay paired with facing changes.
                _weapon.GunShells.transform.eulerAngles = new Vector3(_weapon.GunShells.transform.eulerAngles.x, _weapon.GunShells.transform.eulerAngles.y + 180, _weapon.GunShells.transform.eulerAngles.z);
            }
            if (_weapon.GunFlames != null)
            {
                _weapon.GunFlames.transform.eulerAngles = new Vector3(_weapon.GunFlames.transform.eulerAngles.x, _weapon.GunFlames.transform.eulerAngles.y + 180, _weapon.GunFlames.transform.eulerAngles.z);
            }
        }

        /// <summary>
        /// Triggers the gun shoot sound FX
        /// </summary>
        protected virtual void FXPlayGunSound()
        {
            if (_weapon.GunShootFx != null)
            {
                SoundManager.Instance.PlaySound(_weapon.GunShootFx, transform.position);
            }
        }
    }
}
