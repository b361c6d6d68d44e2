/*
 * Shows one shared question box, which is loaded from a resource prefab the first time Setup runs
 * and reused after that. Setup returns the box active. AddMessageYesNo or AddOkMessage then fills
 * in the text, chooses either the Yes/No buttons or the one OK button, and stores the callbacks
 * and data. Each answer first hides the box through BaseBox and only then calls its callback with
 * the stored data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared question box: a message with Yes/No buttons or one OK button.
/// </summary>
public class ConfirmBox : BaseBox
{
    public static GameObject instance = null;

    [SerializeField] Text messageText;
    [SerializeField] GameObject yesButton;
    [SerializeField] GameObject noButton;
    [SerializeField] GameObject okButton;
    [SerializeField] Text okText;

    private Action<object> _onYes;
    private Action<object> _onNo;
    private Action<object> _onClose;
    private object _data;

    public static ConfirmBox Setup()
    {
        // Resources.Load returns a plain Object, and the as cast turns it into the GameObject the
        // prefab is.
        if (instance == null)
            instance = Instantiate(Resources.Load("Valrerel/Prefabs/Boxs/ConfirmBox")) as GameObject;
        instance.SetActive(true);
        return instance.GetComponent<ConfirmBox>();
    }

    public ConfirmBox AddOkMessage(string message, Action<object> okAction, Action<object> closeAction, string okText)
    {
        // The OK layout stores okAction as the yes callback, which OnClickOk calls, and it keeps
        // no data, so that callback receives null.
        Show(message, okAction, null, closeAction, null, true);
        this.okText.text = okText;
        return this;
    }

    // data is what the callbacks receive.
    public ConfirmBox AddMessageYesNo(string message, Action<object> yesAction, Action<object> noAction, Action<object> closeAction, object data = null)
    {
        Show(message, yesAction, noAction, closeAction, data, false);
        return this;
    }

    void Show(string message, Action<object> yes, Action<object> no, Action<object> close, object data, bool ok)
    {
        messageText.text = message;
        _onYes = yes;
        _onNo = no;
        _onClose = close;
        _data = data;
        yesButton.SetActive(!ok);
        noButton.SetActive(!ok);
        okButton.SetActive(ok);
    }

    public void OnClickYes()
    {
        Answer(_onYes);
    }

    public void OnClickNo()
    {
        Answer(_onNo);
    }

    public void OnClickOk()
    {
        Answer(_onYes);
    }

    public override void OnClickCloseButton()
    {
        Answer(_onClose);
    }

    // Closes first, so the answer may open the box again.
    void Answer(Action<object> action)
    {
        // The data is copied before the callback runs, so the callback gets this showing's value
        // even if it reopens the box and replaces _data.
        object data = _data;
        base.OnClickCloseButton();
        if (action != null) action(data);
    }
}
