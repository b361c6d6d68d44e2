// Stand-in for the Corgi Engine (used as it is): health, weapons, projectiles and contact damage.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    // Full health each time it is enabled; each hit sends "TakeDamage", reaching 0 sends "Die" once.
    public class Health : MonoBehaviour
    {
        public int InitialHealth = 10;
        public int CurrentHealth;

        protected virtual void OnEnable() => CurrentHealth = InitialHealth;

        public virtual void Damage(int damage, GameObject instigator)
        {
            if (CurrentHealth <= 0) return;
            CurrentHealth = Mathf.Max(0, CurrentHealth - damage);
            gameObject.SendMessage("TakeDamage", SendMessageOptions.DontRequireReceiver);
            if (CurrentHealth == 0) gameObject.SendMessage("Die", SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Weapon : MonoBehaviour
    {
        public float FireRate = 0.25f;
        public Transform ProjectileFireLocation;
        public Transform GunRotationCenter;
        public ParticleSystem GunFlames, GunShells;
        public AudioClip GunShootFx;

        public void SetGunFlamesEmission(bool state) => SetEmission(GunFlames, state);
        public void SetGunShellsEmission(bool state) => SetEmission(GunShells, state);

        static void SetEmission(ParticleSystem particles, bool state)
        {
            if (particles == null) return;
            ParticleSystem.EmissionModule emission = particles.emission;
            emission.enabled = state;
        }
    }

    public class SimpleProjectile : MonoBehaviour
    {
        public float Speed = 10f;
        public int Damage = 10;
        public GameObject DestroyedEffect;
        public Vector2 Direction, InitialVelocity;
        public GameObject Owner;

        public virtual void Initialize(GameObject owner, Vector2 direction, Vector2 initialVelocity)
        {
            Owner = owner;
            Direction = direction;
            InitialVelocity = initialVelocity;
        }

        protected virtual void FixedUpdate()
        {
            transform.Translate(Direction * ((Mathf.Abs(InitialVelocity.x) + Speed) * Time.deltaTime), Space.World);
        }

        // Anything but the owner (or a child of it) stops the projectile; a Health there is damaged.
        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            for (Transform t = collider.transform; t != null; t = t.parent)
                if (t.gameObject == Owner) return;
            Health health = collider.GetComponent<Health>();
            if (health != null) health.Damage(Damage, gameObject);
            DestroyProjectile();
        }

        public virtual void DestroyProjectile() => Destroy(gameObject);
    }

    // Hurts the Health of an object tagged "Player" it touches, while enabled.
    public class GiveDamageToPlayer : MonoBehaviour
    {
        public int DamageToGive = 10;

        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if (!enabled || collider.tag != "Player") return;
            Health health = collider.GetComponent<Health>();
            if (health != null) health.Damage(DamageToGive, gameObject);
        }
    }
}
