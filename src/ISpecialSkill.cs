/// <summary>
/// A monster's special attack, run by BaseMonster every SkillRate seconds while it lives.
/// </summary>
public interface ISpecialSkill
{
    void DoSkill();
}
