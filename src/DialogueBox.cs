/*
 * A prompt box for dialogue: Init fills one or two text lines, an optional button icon and its
 * backing, and hides whatever is empty. ChangeColor stores the panel and text colors but applies
 * them fully transparent. A later FadeIn then brings the panel, its arrow and the text up to those
 * stored colors, and FadeOut takes them back to zero alpha. Until ChangeColor runs, the stored
 * colors keep their default all-zero RGBA, so FadeIn would fade toward transparent black.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

public class DialogueBox : MonoBehaviour
{
    public Image TextPanel;
    public Image TextPanelArrowDown;
    public Text FirstDialogueText;
    public Text DialogueText;
    public Image ButtonA;
    public Image buttonBG;
    public bool isShowbuttonA;

    protected Color _backgroundColor;
    protected Color _textColor;
    protected SpriteRenderer _buttonSpriteRenderer;

    public void Init(string firstText, string secondText, Sprite image, float rotate, bool isShowBg)
    {
        if (string.IsNullOrEmpty(firstText))
        {
            FirstDialogueText.gameObject.SetActive(false);
        }
        else
        {
            // Turns each literal backslash-n pair in the text into a real line break; an empty or
            // null text hides its object instead.
            FirstDialogueText.text = firstText.Replace("\\n", "\n");
        }

        if (string.IsNullOrEmpty(secondText))
        {
            DialogueText.gameObject.SetActive(false);
        }
        else
        {
            DialogueText.text = secondText.Replace("\\n", "\n");
        }

        if (image == null)
        {
            // With no sprite the whole button group, the parent of ButtonA, is hidden rather than
            // just the image.
            ButtonA.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            ButtonA.sprite = image;
            // Rotate adds to the current angle, so calling Init again on the same box turns the
            // icon further: 90 then 90 gives 180.
            ButtonA.rectTransform.Rotate(0, 0, rotate);
        }

        Color color = Color.white;
        // The backing is white, fully opaque when shown and fully transparent otherwise; it stays
        // enabled either way.
        color.a = isShowBg ? 1 : 0;
        buttonBG.color = color;
    }

    public virtual void ChangeText(string newText)
    {
        DialogueText.text = newText;
    }

    public virtual void ChangeColor(Color backgroundColor, Color textColor)
    {
        _backgroundColor = backgroundColor;
        _textColor = textColor;
        Color newBackgroundColor = new Color(_backgroundColor.r, _backgroundColor.g, _backgroundColor.b, 0f);
        Color newTextColor = new Color(_textColor.r, _textColor.g, _textColor.b, 0f);
        TextPanel.color = newBackgroundColor;
        TextPanelArrowDown.color = newBackgroundColor;
        DialogueText.color = newTextColor;
    }

    public virtual void FadeIn(float duration)
    {
        if (TextPanel != null)
        {
            StartCoroutine(MMFade.FadeImage(TextPanel, duration, _backgroundColor));
        }

        if (TextPanelArrowDown != null)
        {
            StartCoroutine(MMFade.FadeImage(TextPanelArrowDown, duration, _backgroundColor));
        }

        if (DialogueText != null)
        {
            StartCoroutine(MMFade.FadeText(DialogueText, duration, _textColor));
        }

        if (_buttonSpriteRenderer != null)
        {
            StartCoroutine(MMFade.FadeSprite(_buttonSpriteRenderer, duration, new Color(1f, 1f, 1f, 1f)));
        }
    }

    public virtual void FadeOut(float duration)
    {
        Color newBackgroundColor = new Color(_backgroundColor.r, _backgroundColor.g, _backgroundColor.b, 0f);
        Color newTextColor = new Color(_textColor.r, _textColor.g, _textColor.b, 0f);

        StartCoroutine(MMFade.FadeImage(TextPanel, duration, newBackgroundColor));
        StartCoroutine(MMFade.FadeImage(TextPanelArrowDown, duration, newBackgroundColor));
        StartCoroutine(MMFade.FadeText(DialogueText, duration, newTextColor));
        StartCoroutine(MMFade.FadeSprite(_buttonSpriteRenderer, duration, new Color(1f, 1f, 1f, 0f)));
    }

    public virtual void HideArrow()
    {
        this.TextPanelArrowDown.enabled = false;
    }
}
