/*
 * Shooting side of a character: CharacterBehaviorOnline feeds it aim axes, fire button phases and
 * facing flips.
 */
namespace MoreMountains.CorgiEngine
{
    public interface ICharacterShoot
    {
        void ShootOnce();
        void ShootStart();
        void ShootStop();
        void SetHorizontalMove(float value);
        void SetVerticalMove(float value);
        void ChangeWeapon(Weapon newWeapon);
        void Flip();
    }
}
