using UnityEngine;
using UnityEngine.UI;
using System.Collections;
#if CORGIENGINE
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
#endif // CORGIENGINE

public class NotifyMessage : MonoBehaviour
{
    [SerializeField]
    private Text notifyText;
    private CanvasGroup canvasGroup;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void Notify(string text)
    {
        notifyText.text = text;
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(showNotify());

    }

    IEnumerator showNotify()
    {
        canvasGroup.SetAlpha(1f);
        gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        StartCoroutine(MMFade.FadeCanvasGroup(canvasGroup, 1f, 0));
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}
