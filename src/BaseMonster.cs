using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

/// <summary>
/// Base of the monsters. Health reaches TakeDamage and Die by SendMessage.
/// </summary>
public class BaseMonster : MonoBehaviour
{
    public bool isOnline;
    public bool IsDie;
    public AudioClip dieSound;
    /// Seconds between two runs of the ISpecialSkill on this object.
    public float SkillRate = 1f;
    private float _skillCooldown;

    public virtual void Die()
    {
        IsDie = true;
    }

    public virtual void Reset()
    {
        IsDie = false;
    }

    public virtual void TakeDamage()
    {
    }

    public void PlayDieSound()
    {
        SoundManager.Instance.PlayOneShot(dieSound, 1f);
    }

    protected virtual void Update()
    {
        var skill = GetComponent<ISpecialSkill>();
        if (IsDie || skill == null)
            return;
        _skillCooldown -= Time.deltaTime;
        if (_skillCooldown <= 0)
        {
            _skillCooldown = SkillRate;
            skill.DoSkill();
        }
    }
}
