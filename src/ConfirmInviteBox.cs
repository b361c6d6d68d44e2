/*
 * Slide-in invite prompt kept as a single shared GameObject. Setup or SetupOffline loads it once
 * from Resources, PopupMessage sets the text and the accept and refuse callbacks, and DoAppear
 * drops the panel in, holds it, then lifts it out and closes it. Both setup methods share the one
 * instance field, so whichever prefab was loaded first is also reused by the other method.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using JK;

public class ConfirmInviteBox : BaseBox {
    public static GameObject instance = null;

    [SerializeField] Text messageText;
    [SerializeField] Toggle toggleDontShow;

    private Action _onAcceptAction;
    private Action _onRefuseAction;

    private Sequence _sequence;

    public static ConfirmInviteBox Setup() {
        if (instance == null)
            instance = Instantiate(Resources.Load("Valrerel/Prefabs/Boxs/ConfirmInviteBox")) as GameObject;
        instance.SetActive(true);
        return instance.GetComponent<ConfirmInviteBox>();
    }

    public static ConfirmInviteBox SetupOffline() {
        if (instance == null)
            instance = Instantiate(Resources.Load("Valrerel/Prefabs/Boxs/ConfirmInviteBoxOffline")) as GameObject;
        instance.SetActive(true);
        return instance.GetComponent<ConfirmInviteBox>();
    }

    public ConfirmInviteBox PopupMessage(string message, Action onAcceptAction = null, Action onRefuseAction = null) {
        messageText.text = message;
        _onAcceptAction = onAcceptAction;
        _onRefuseAction = onRefuseAction;
        return this;
    }

    public void OnClickAcceptButton() {
        OnClickCloseButton();
        if (_onAcceptAction != null) {
            _onAcceptAction();
        }
    }

    public void OnClickRefuseButton() {
        if (_onRefuseAction != null) {
            _onRefuseAction();
        }
        // Refuse runs its callback at once and closes the box only after the 0.5 s slide back up
        // to y = 300.
        mainPanel.DOAnchorPosY(300, 0.5f).OnComplete(() => {
            OnClickCloseButton();
        });
    }

    protected override void DoAppear() {
        if (mainPanel != null) {
            // Stops any tweens still running on the panel before the sequence restarts.
            mainPanel.DOPause();
            mainPanel.anchoredPosition = new Vector3(0, 300, 0);   
            _sequence = DOTween.Sequence();     
            _sequence.Append(mainPanel.DOAnchorPosY(0, 1f));
            // Timeline: a 1 s slide down, a 10 s hold, then a 0.5 s slide up, so an unanswered
            // prompt closes itself after about 11.5 s.
            _sequence.AppendInterval(10);
            _sequence.Append(mainPanel.DOAnchorPosY(300, 0.5f));
            _sequence.OnComplete(() => {
                OnClickCloseButton();
            });
            _sequence.Play();
        }
    }

    public void DontShowAgain() {
        if (toggleDontShow != null) {
            Context.notRequestInvite = toggleDontShow.isOn;
            Debug.Log("Context.notRequestInvite" + Context.notRequestInvite);
        }
    }
}
