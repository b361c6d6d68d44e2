/// <summary>
/// A menu scene that hears of a successful sign-in.
/// </summary>
public abstract class BaseMainMenuScene : BaseScene
{
    protected abstract void OnLoginSuccess();
}
