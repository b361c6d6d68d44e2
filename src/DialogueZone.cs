using UnityEngine;
using System.Collections;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

/// <summary>
/// Trigger area that spawns a dialogue prompt when the player enters it.
/// </summary>
public class DialogueZone : MonoBehaviour
{
    [Header("Visual Prompt")]
    /// if this is true, the PromptA gameobject will show itself (usually some form of key).
    public bool AlwaysShowPrompt = true;

    public GameObject DialoguePrefab;

    /// the position of the visual prompt relative to this object
    public Vector3 PromptRelativePosition = Vector3.zero;

    protected GameObject _prompt;
    protected Collider2D _collider;
    protected ICharacterBehavior _character;

    public string firstText;
    public string mainText;
    public Sprite buttonSprite;
    public bool isShowButtonBg = true;
    public float rotate;

    /// <summary>
    /// Only one prompt is shown at a time; a hidden one may still be fading out.
    /// </summary>
    public virtual bool CanShowPrompt()
    {
        if (_prompt == null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// With AlwaysShowPrompt the prompt appears as soon as the zone is enabled, without waiting for
    /// the player.
    /// </summary>
    protected virtual void OnEnable()
    {
        _collider = GetComponent<Collider2D>();
        if (AlwaysShowPrompt && CanShowPrompt())
        {
            ShowPrompt();
        }
    }

    public virtual void ShowPrompt()
    {
        _prompt = Instantiate(DialoguePrefab);
        // The prompt is placed relative to the collider's centre, so a Collider2D is required.
        _prompt.transform.position = _collider.bounds.center + PromptRelativePosition;
        _prompt.transform.parent = this.transform;
        _prompt.GetComponent<DialogueBox>().Init(firstText, mainText, buttonSprite, rotate, isShowButtonBg);
        CanvasGroup canvasGroup = _prompt.GetComponent<CanvasGroup>();
        // Starts invisible and fades in over 0.2 seconds.
        canvasGroup.alpha = 0f;
        StartCoroutine(MMFade.FadeCanvasGroup(canvasGroup, 0.2f, 1f));
    }

    public virtual IEnumerator HidePrompt()
    {
        // Let go at once, so a player who comes back during the fade gets a new prompt.
        GameObject prompt = _prompt;
        _prompt = null;
        StartCoroutine(MoreMountains.Tools.MMFade.FadeCanvasGroup(prompt.GetComponent<CanvasGroup>(), 0.2f, 0f));
        // Waits slightly longer than the 0.2 second fade before destroying the prompt.
        yield return new WaitForSeconds(0.3f);
        Destroy(prompt);
    }

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        ICharacterBehavior character = collider.GetComponent<ICharacterBehavior>();
        if (character == null)
        {
            return;
        }
        CorgiController controller = collider.GetComponent<CorgiController>();
        if (controller == null)
        {
            return;
        }
        // Only objects tagged "Player" that have both a character behaviour and a CorgiController
        // count.
        if (((MonoBehaviour)character).tag != "Player")
        {
            return;
        }

        if (CanShowPrompt())
        {
            ShowPrompt();
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        ICharacterBehavior character = collider.GetComponent<ICharacterBehavior>();
        if (character == null)
        {
            return;
        }
        CorgiController controller = collider.GetComponent<CorgiController>();
        if (controller == null)
        {
            return;
        }
        if (((MonoBehaviour)character).tag != "Player")
        {
            return;
        }

        // Always-shown prompts are never hidden on exit.
        if ((_prompt != null) && !AlwaysShowPrompt)
        {
            StartCoroutine(HidePrompt());
        }
    }
}
