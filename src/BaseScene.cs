using UnityEngine;

/// <summary>
/// A scene's controller: Escape and the application's pause reach its hooks.
/// </summary>
public abstract class BaseScene : MonoBehaviour
{
    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnPressEscape();
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (paused) OnPause();
        else OnResume();
    }

    protected abstract void OnPause();
    protected abstract void OnResume();
    protected abstract void OnPressEscape();
}
