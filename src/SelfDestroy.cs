using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

/// <summary>
/// Walker that stops and explodes once the player comes within rangDestroy. fuseLit marks the
/// fuse as lit and exploded marks it as done, so the blast happens only once.
/// </summary>
public class SelfDestroy : AISimpleWalk
{
    public GameObject destroyPrefab;
    public float rangDestroy = 2.5f;
    public Collider2D AttackRange;
    bool fuseLit=false;
    bool exploded=false;
    float cooldownExplosion = 1f;
    public AudioClip explosionSound;
    private void OnEnable()
    {
    }
    // Update is called once per frame
    protected override void Update()
	{
		// While paused or while StopTime runs, movement and the explosion fuse both halt.
		if (GameManager.Instance.IsStop)
			return;
        if (StopTime > 0)
        {
            StopTime -= Time.deltaTime;
            return;
        }
		if (!IsDie)
		{
            if (CanJump)
            {
                // A jump wait starts only when grounded, not rising, and not already waiting.
                if (_controller.Speed.y <0.02f && !isWait && _controller.State.IsGrounded)
                {
                    StartCoroutine(WaitingForJump(timeLoopJump));
                }
            }
			
			if (!CanJump)
            {
				_controller.SetHorizontalForce(_direction.x * Speed);
			}
			else
            {
				if (isWait)
					_controller.SetSpeed(Vector2.zero);
				else if ( !_controller.State.IsGrounded)
				{
					_controller.SetHorizontalForce(_direction.x * Speed);
				}
				else
					_controller.SetHorizontalVelocity(0);
			}
			
			//we check if it's time to turn around
			CheckForWalls();

			if (AvoidFalling)
			{
				//if the object is about to walk over a hole, we make it turn around
				CheckForHoles();
			}

			if (_animator != null)
			{
				UpdateAnimator();
			}
           
            if (!exploded)
            {
                if (!fuseLit)
                {
                    // Uses the full 3D distance between positions, 2.5 units by default.
                    if ((GameManager.Instance.Player.transform.position - transform.position).magnitude < rangDestroy)
                    {
                        _controller.SetSpeed(Vector2.zero);
                        // isWait keeps the walker frozen for the rest of the fuse.
                        isWait = true;
                        GetComponent<Animator>().SetTrigger("Explosion");
                        fuseLit = true;
                    }
                }
                if (fuseLit)
                {
                    if (isWait)
                        _controller.SetSpeed(Vector2.zero);
                    // A 1 second fuse counted from the trigger.
                    cooldownExplosion -= Time.deltaTime;
                    if (cooldownExplosion <= 0)
                    {
                        // Set before Die so this branch never runs twice.
                        exploded = true;
                        Die();
                        // The damage area turns on as the body's own collider goes off, and it
                        // lasts until the object is deactivated 0.5 seconds later.
                        AttackRange.enabled = true;
                        StartCoroutine(Wait());
                        SoundManager.Instance.PlayOneShot(explosionSound, 1f);
                    }
                }
            }
		}
    }
   
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(.5f);

        gameObject.SetActive(false);
    }

    public override void Die()
    {
        // The explosion effect spawns at the current position before base.Die runs.
        var des = GameObject.Instantiate(destroyPrefab);
        des.transform.position = transform.position;
        base.Die();
        // we make it ignore the collisions from now on
        _controller.CollisionsOff();
        // we deactivate its collider
        GetComponent<Collider2D>().enabled = false;
        // we stop its animation
        if (_animator != null )
        {
            _animator.enabled = false ;
        }
        _controller.ResetParameters();
        IsDie = true;
    }
    public override void Reset()
    {
        // Spawned instances are destroyed rather than reset. Placed ones restore the fuse, the
        // jump wait, direction, scale, position and collisions.
        if (!isSpawned)
        {
            exploded = false; cooldownExplosion = 1f; fuseLit = false; isWait = false;
            AttackRange.enabled = false;
            IsDie = false;
            _direction = _initialDirection;
            transform.localScale = _initialScale;
            transform.position = _startPosition;
            GetComponent<Collider2D>().enabled = true;
            // The animator is re-enabled only while the walker is visible.
            if ((_animator != null) && (isVisible()))
            {
                _animator.enabled = true;
            }
            _controller.CollisionsOn();
            gameObject.SetActive(true);
        }
        else { Destroy(this.gameObject); }
    }
}
