using UnityEngine;

/// <summary>
/// A popup box: DoAppear runs each time it is shown, the close button hides it.
/// </summary>
public class BaseBox : MonoBehaviour
{
    public RectTransform mainPanel;

    void OnEnable()
    {
        DoAppear();
    }

    protected virtual void DoAppear()
    {
    }

    public virtual void OnClickCloseButton()
    {
        gameObject.SetActive(false);
    }
}
