using UnityEngine;
using MoreMountains.CorgiEngine;

/// <summary>
/// A simple controller meant for very basic projectiles (no bounce, no raycast, no fancy)
/// </summary>
public class SkullProjectile : SimpleProjectile 
{
    GameObject DestroyedEffectI;

    /// <summary>
    /// Every frame we move our projectile
    /// </summary>
    protected override void FixedUpdate()
    {
        // Speed is added to the absolute initial x velocity, so shooter speed adds in magnitude
        // whatever its sign.
        transform.Translate(Direction * ((Mathf.Abs(InitialVelocity.x) + Speed) * Time.deltaTime), Space.World);
    }

    /// <summary>
    /// Destroys the object, or rather, sends it back into the pool
    /// </summary>
    public override void DestroyProjectile()
    {
        if (DestroyedEffect != null)
        {
            Instantiate(DestroyedEffect, transform.position, transform.rotation);
        }
            // Deactivated rather than destroyed so the pool can reuse it.
            this.gameObject.SetActive(false);
    }
}
