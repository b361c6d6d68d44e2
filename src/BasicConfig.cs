public static class BasicConfig
{
    /// <summary>
    /// The full input value of a walk; CharacterBehaviorOnline multiplies it by its WalkSpeed.
    /// </summary>
    public const float BaseSpeed = 1f;
}
