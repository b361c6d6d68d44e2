/*
 * Pages through the land panels of the world map one at a time. Start opens the land from the
 * saved selection and refreshes the page with a zero step. Next and Prev either show a short
 * notice when the way is closed, or play a sound, set landStep to plus or minus one, trigger the
 * Close animation and lock clicks. UpdateButtonState later applies the step, and EnableClick
 * unlocks input again. UpdateButtonState also decides which way is open and which notice, chosen
 * by MessageType, a closed Next shows.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using static Context;


public class WorldPanel : MonoBehaviour
{
    private Animator _Animator;
    public Button NextButton;
    /// <summary>
    /// Whether Next may move; NextButton's own interactable flag is never changed, so clicks still
    /// arrive and a closed way shows a notice.
    /// </summary>
    private bool NextButton_Interactable;
    public Button PrevButton;
    private bool PrevButton_Interactable;
    public Text CollectedText;
    public Text LevelName;
    public LandPanel[] listLand;
    private int landStep;
    public CanvasGroup notifyImage;
    public CanvasGroup comingSoonImage;
    public AudioClip scrollSound;
    public AudioClip noneSound;
    /// <summary>
    /// 0 selects the collect-stones notice and 1 the coming-soon notice; UpdateButtonState sets it.
    /// </summary>
    private int MessageType;
    public Text CollectStartRequire;
    private int currentLandIndex;
    private bool enableClick;

    void Start()
    {
        _Animator = GetComponent<Animator>();
        string currentSelect = LWDataManager.GetCurrentSelect();
        // The saved selection is land-level, for example 2-5; only the land part is used here.
        int currentLand = int.Parse(currentSelect.Split('-')[0]);

        listLand[currentLand].gameObject.SetActive(true);
        currentLandIndex = currentLand;
        // landStep is 0 here, so this only refreshes the page without moving.
        UpdateButtonState();
        EnableClick();
    }

    public void OnClickNext()
    {
        if (!enableClick)
        {
            return;
        }
        if (!NextButton_Interactable)
        {
            // A notice is only started when none is showing, so repeated clicks during its two
            // seconds don't stack.
            if (!notifyImage.gameObject.activeInHierarchy && !comingSoonImage.gameObject.activeInHierarchy)
            {
                StartCoroutine(showNotify());
                SoundManager.Instance.PlayOneShot(noneSound);
            }
            return;
        }
        if (currentLandIndex <= StaticContext.listLand.Count)
        {
            SoundManager.Instance.PlayOneShot(scrollSound);
            NextButton_Interactable = false;
            landStep = 1;
            // The page switch happens later: the animation is expected to call UpdateButtonState,
            // which applies landStep.
            _Animator.SetTrigger("Close");
            enableClick = false;
        }
    }

    IEnumerator showNotify()
    {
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

        // The notice stays fully visible for one second, fades over one more, then is hidden.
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
        if (!PrevButton_Interactable)
        {
            if (!notifyImage.gameObject.activeInHierarchy && !comingSoonImage.gameObject.activeInHierarchy)
            {
                StartCoroutine(showNotify());
                SoundManager.Instance.PlayOneShot(noneSound);
            }
            return;
        }
        if (currentLandIndex > 0)
        {
            SoundManager.Instance.PlayOneShot(scrollSound);
            landStep = -1;
            _Animator.SetTrigger("Close");
            PrevButton_Interactable = false;
            enableClick = false;
        }
    }

    /// <summary>
    /// Applies the pending landStep, then recomputes the arrows, counter and title for the
    /// new page.
    /// </summary>
    public void UpdateButtonState()
    {
        // A step that would go below land 0 is ignored, and nothing on the page is refreshed.
        if (currentLandIndex + landStep < 0)
        {
            return;
        }
        listLand[currentLandIndex].gameObject.SetActive(false);
        currentLandIndex += landStep;
        listLand[currentLandIndex].gameObject.SetActive(true);

		int currentMagicStone = LWDataManager.CountMagicStone(currentLandIndex);
		if (LWDataManager.IsAdmin()) {
			currentMagicStone = 45;
		}
        // Each level holds three stones, so a land of 15 levels can show 12/45.
        CollectedText.text = currentMagicStone + "/" + StaticContext.listLand[currentLandIndex].TotalLevel * 3;

        // Next opens only when this is not the last land and its stone count meets this land's
        // requirement, the same test LandPanel applies when the following page wakes.
        if (currentLandIndex < StaticContext.listLand.Count - 1 && currentMagicStone >= StaticContext.listLand[currentLandIndex].MagicStone)
        {
            NextButton.targetGraphic.GetComponent<Image>().color = Color.white;
            NextButton_Interactable = true;
        }
        else
        {
            // On the last land a closed Next shows coming soon; elsewhere it shows how many stones
            // are needed.
            if (currentLandIndex == StaticContext.listLand.Count - 1)
            {
                Image image = NextButton.targetGraphic.GetComponent<Image>();
                NextButton.targetGraphic.GetComponent<Image>().color = new Color(0.67058825f, 0.67058825f, 0.67058825f);
                image.SetAlpha(0.7f);
                NextButton_Interactable = false;
                MessageType = 1;
            }
            else
            {
                Image image = NextButton.targetGraphic.GetComponent<Image>();
                NextButton.targetGraphic.GetComponent<Image>().color = new Color(0.67058825f, 0.67058825f, 0.67058825f);
                image.SetAlpha(0.7f);
                NextButton_Interactable = false;
                MessageType = 0;
                CollectStartRequire.text = "Collect " + StaticContext.listLand[currentLandIndex].MagicStone;
            }
        }

        if (currentLandIndex > 0)
        {
            PrevButton.interactable = true;
            PrevButton.targetGraphic.GetComponent<Image>().color = Color.white;
            PrevButton_Interactable = true;
        }
        else if (currentLandIndex == 0)
        {
            // On land 0 Prev is fully transparent and non-interactable, so the Button sends no
            // clicks.
            PrevButton.targetGraphic.GetComponent<Image>().color = new Color(0.67058825f, 0.67058825f, 0.67058825f, 0f);
            PrevButton.interactable = false;
            PrevButton_Interactable = false;
        }
        else
        {
            PrevButton.interactable = true;
            PrevButton.targetGraphic.GetComponent<Image>().color = new Color(0.67058825f, 0.67058825f, 0.67058825f);
            PrevButton_Interactable = false;
        }
        LevelName.text = StaticContext.listLand[currentLandIndex].Name;
    }

    public void EnableClick()
    {
        // Unlocks Next and Prev after a page switch has locked them; Start calls it once.
        enableClick = true;
    }

}
