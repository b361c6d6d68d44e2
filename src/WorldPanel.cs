using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using static Context;


/// <summary>
/// World picker that pages between LandPanel objects, gated by stone totals.
/// </summary>
public class WorldPanel : MonoBehaviour
{
    private Animator _Animator;
    public Button NextButton;
    private bool NextButton_Interateable;
    public Button PrevButton;
    private bool PrevButton_Interateable;
    public Text CollectedText;
    public Text LevelName;
    public LandPanel[] listLand;
    private int NextLevel;
    public CanvasGroup notifyImage;
    public CanvasGroup comingSoonImage;
    public AudioClip scrollSound;
    public AudioClip noneSound;
    private int MessageType;
    public Text CollectStartRequire;
    private int currentScene;
    private bool enableClick;

    void Start()
    {
        _Animator = GetComponent<Animator>();
        string currentSelect = LWDataManager.GetCurrentSelect();
        // Opens on the last selected world, read from the "land-level" string.
        int currentLand = int.Parse(currentSelect.Split('-')[0]);

        listLand[currentLand].gameObject.SetActive(true);
        currentScene = currentLand;
        // NextLevel is 0 here, so this only refreshes the page without moving.
        UpdateButtonState();
        EnableClick();
    }

    public void OnClickNext()
    {
        // Clicks are blocked while the page transition animation runs; EnableClick must be called
        // afterwards to restore them.
        if (!enableClick)
        {
            return;
        }
        if (!NextButton_Interateable)
        {
            // Prevents stacking another notification while one is still fading.
            if (!notifyImage.gameObject.activeInHierarchy && !comingSoonImage.gameObject.activeInHierarchy)
            {
                StartCoroutine(showNotify());
                SoundManager.Instance.PlayOneShot(noneSound);
            }
            return;
        }
        if (currentScene <= StaticContext.listLand.Count)
        {
            SoundManager.Instance.PlayOneShot(scrollSound);
            NextButton_Interateable = false;
            NextLevel = 1;
            // The page switch happens later: the animation is expected to call UpdateButtonState,
            // which applies NextLevel.
            _Animator.SetTrigger("Close");
            enableClick = false;
        }
    }

    /// <summary>
    /// Shows the locked message for 1 second, then fades it out over 1 second.
    /// </summary>
    IEnumerator showNotify()
    {
        // MessageType 0 means stones are missing; 1 means the last world has been reached.
        if (MessageType == 0)
        {
            notifyImage.SetAlpha(1);
            notifyImage.gameObject.SetActive(true);
        }
        else
        {
            comingSoonImage.SetAlpha(1);
            comingSoonImage.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(1f);

        if (MessageType == 0)
        {
            StartCoroutine(MMFade.FadeCanvasGroup(notifyImage, 1f, 0f));
            yield return new WaitForSeconds(1f);
            notifyImage.gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(MMFade.FadeCanvasGroup(comingSoonImage, 1f, 0f));
            yield return new WaitForSeconds(1f);
            comingSoonImage.gameObject.SetActive(false);
        }
    }

    public void OnClickPrev()
    {
        if (!enableClick)
        {
            return;
        }
        if (!PrevButton_Interateable)
        {
            if (!notifyImage.gameObject.activeInHierarchy && !comingSoonImage.gameObject.activeInHierarchy)
            {
                StartCoroutine(showNotify());
                SoundManager.Instance.PlayOneShot(noneSound);
            }
            return;
        }
        if (currentScene > 0)
        {
            SoundManager.Instance.PlayOneShot(scrollSound);
            NextLevel = -1;
            _Animator.SetTrigger("Close");
            PrevButton_Interateable = false;
            enableClick = false;
        }
    }

    /// <summary>
    /// Applies the pending NextLevel step, then recomputes the arrows, counter and title for the
    /// new page.
    /// </summary>
    public void UpdateButtonState()
    {
        // Refuses a step that would go below world 0, leaving the page unchanged.
        if (currentScene + NextLevel < 0)
        {
            return;
        }
        listLand[currentScene].gameObject.SetActive(false);
        currentScene += NextLevel;
        listLand[currentScene].gameObject.SetActive(true);

		int currentMagicStone = LWDataManager.CountMagicStone(currentScene);
		if (LWDataManager.IsAdmin()) {
			currentMagicStone = 45;
		}
        // Each level gives 3 stones, e.g. 10 levels show as "n/30".
        CollectedText.text = currentMagicStone + "/" + StaticContext.listLand[currentScene].TotalLevel * 3;

        // Next opens only if a further world exists and this world's stones meet its MagicStone
        // requirement.
        if (currentScene < StaticContext.listLand.Count - 1 && currentMagicStone >= StaticContext.listLand[currentScene].MagicStone)
        {
            NextButton.targetGraphic.GetComponent<Image>().color = Color.white;
            NextButton_Interateable = true;
        }
        else
        {
            if (currentScene == StaticContext.listLand.Count - 1)
            {
                Image image = NextButton.targetGraphic.GetComponent<Image>();
                NextButton.targetGraphic.GetComponent<Image>().color = new Color(0.67058825f, 0.67058825f, 0.67058825f);
                image.SetAlpha(0.7f);
                NextButton_Interateable = false;
                MessageType = 1;
            }
            else
            {
                Image image = NextButton.targetGraphic.GetComponent<Image>();
                NextButton.targetGraphic.GetComponent<Image>().color = new Color(0.67058825f, 0.67058825f, 0.67058825f);
                image.SetAlpha(0.7f);
                NextButton_Interateable = false;
                MessageType = 0;
                CollectStartRequire.text = "Collect " + StaticContext.listLand[currentScene].MagicStone;
            }
        }

        if (currentScene > 0)
        {
            PrevButton.interactable = true;
            PrevButton.targetGraphic.GetComponent<Image>().color = Color.white;
            PrevButton_Interateable = true;
        }
        else if (currentScene == 0)
        {
            // On the first world the Prev arrow is made fully transparent.
            PrevButton.targetGraphic.GetComponent<Image>().color = new Color(0.67058825f, 0.67058825f, 0.67058825f, 0f);
            PrevButton.interactable = false;
            PrevButton_Interateable = false;
        }
        else
        {
            PrevButton.interactable = true;
            PrevButton.targetGraphic.GetComponent<Image>().color = new Color(0.67058825f, 0.67058825f, 0.67058825f);
            PrevButton_Interateable = false;
        }
        LevelName.text = StaticContext.listLand[currentScene].Name;
    }

    public void EnableClick()
    {
        enableClick = true;
    }

}
