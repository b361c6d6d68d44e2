/*
 * Runs a five-second countdown that offers to revive the player after a loss, by paying 100 gold,
 * watching a video ad or sending Facebook invites. Update counts down in unscaled time and, if it
 * reaches zero while unpaused, shows the lose screen and deactivates the panel. Each option sets
 * IsPause first, so the timer halts while a purchase, ad or login is pending. Success respawns the
 * player through LevelManager and deactivates the panel; failures or cancellations either just
 * unpause or restart the full five seconds. OnEnable resets the timer, so each showing of the
 * panel starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.Advertisements;
using static Context;

public class ExtraLiveController : MonoBehaviour
{

    public Text timeText;
    private float countDownTime;
    private int time;
    private bool IsPause;

    public Button goldButton;
    public Button videoButton;
    public Button facebookButton;

    FBManager fb;

    void Awake()
    {
        // All FBManager result callbacks are wired here once; the invite-success action is later
        // replaced when a friend list arrives.
        fb = new FBManager();
        fb.LoginResultFailAction = OnLoginResultFailAction;
        fb.SendInviteFailAction = OnSendInviteFailAction;
        fb.LoginResultCanceledAction = OnLoginResultCanceledAction;
        fb.SendInviteCancelledAction = OnSendInviteCancelledAction;
        fb.GetInvitableFriendsSuccessAction = OnGetInvitableFriendsSuccessAction;
        fb.GetInvitableFriendsFailAction = OnGetInvitableFriendsFailAction;

        fb.SendInviteSuccessAction = () =>
        {
            LevelManager.Instance.SpawnPlayer();
            this.gameObject.SetActive(false);
        };
    }

    void OnEnable()
    {
        countDownTime = 5f;
        time = 0;
        IsPause = false;

        // Button states are set only when the panel is enabled, so gold or ad availability
        // changing while it stays open does not update them.
        if (LWDataManager.GetGolds() >= 100)
        {
            goldButton.interactable = true;
        }
        else
        {
            goldButton.interactable = false;
        }

        if (Advertisement.IsReady())
        {
            videoButton.interactable = true;
        }
        else
        {
            videoButton.interactable = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (IsPause)
        {
            return;
        }


        if (countDownTime < 0f)
        {
            return;
        }

        // Unscaled time keeps the countdown running even when the game's time scale is zero.
        countDownTime -= Time.unscaledDeltaTime;
        // The label only changes when the rounded value changes: the first frame shows 5, 4.6
        // still shows 5, and 4.4 shows 4.
        if (Mathf.RoundToInt(countDownTime) != time)
        {
            time = Mathf.RoundToInt(countDownTime);
            timeText.text = time.ToString();
        }

        // Rounding ends the countdown early: once the remaining time is at or below half a second
        // it rounds to 0 and the loss is shown.
        if (time <= 0)
        {
            IsPause = true;
            GUIManager.Instance.ShowEndGameLose();
            this.gameObject.SetActive(false);
        }
    }

    public void OnClickExtraGold()
    {
        IsPause = true;
        if (LWDataManager.GetGolds() >= 100)
        {
            // The cost of 100 matches the threshold OnEnable uses to enable the gold button.
            LWDataManager.MinusGolds(100, () => GUIManager.Instance.RefreshGolds());
            LevelManager.Instance.SpawnPlayer();
            this.gameObject.SetActive(false);
            StopAllCoroutines();
        }
        else
        {
            // Declining leaves the countdown where it was, and it resumes once the message is
            // dismissed.
            Context.Confirm.AddMessageYes("You are not enough Golds", delegate(object e)
            {
                IsPause = false;
            });
        }
    }

    public void OnClickExtraVideo()
    {
        IsPause = true;
        WatchVideo();
    }

    void WatchVideo()
    {
        ShowOptions show = new ShowOptions();
        show.resultCallback = HandleShowResult;

        // With the ad shown, the countdown stays paused until the result callback respawns the
        // player or its message is dismissed.
        if (Advertisement.IsReady())
        {
            Advertisement.Show(null, show);
            StopAllCoroutines();
        } 
        else
        {
            Confirm.AddMessageYes("No video is available now.", delegate(object e)
            {
                IsPause = false;
            });
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                LevelManager.Instance.SpawnPlayer();
                Analytics.LogSpawn();
                this.gameObject.SetActive(false);
                break;
            case ShowResult.Skipped:
                LevelManager.Instance.SpawnPlayer();
                Analytics.LogSpawn();
                this.gameObject.SetActive(false);
                break;
            // The countdown resumes once the player dismisses the message.
            case ShowResult.Failed:
                Confirm.AddMessageYes("Sorry, no video is available now.", delegate(object e)
                {
                    IsPause = false;
                });
                Debug.Log("Sorry, no video is available now.");
                break;
        }
    }

    public void OnClickInviteFacebook()
    {
		IsPause = true;
        if (fb.IsLogin)
        {
            fb.GetInvitableFriends();
        }
        else
        {
            fb.FirstLogin();

            fb.LoginResultSuccessAction = () =>
            {
                fb.GetInvitableFriends();
            };
        }
    }

    private void OnGetInvitableFriendsSuccessAction(List<JSONNode> listNode)
    {
        List<string> listTo = new List<string>();

        foreach (var item in listNode)
        {
            listTo.Add(item["id"].Value);
            // At most 50 friend ids are collected, in list order; a smaller list sends to everyone
            // in it.
            if (listTo.Count == 50)
            {
                break;
            }
        }

        fb.Send50InviteWithHandle(string.Empty, listTo);

        // Replaces the success action set in Awake with one that also logs the invite and disables
        // the Facebook button for the rest of this panel's use.
        fb.SendInviteSuccessAction = () =>
        {
            Analytics.LogInviteFacebook();
            facebookButton.interactable = false;
            LevelManager.Instance.SpawnPlayer();
            this.gameObject.SetActive(false);
        };
    }

    private void OnGetInvitableFriendsFailAction(string result)
    {
        // The fail and cancel handlers all unpause and restart the countdown at a full five
        // seconds, so a failed Facebook attempt gives the player a fresh chance to choose.
        IsPause = false;
        countDownTime = 5f;
        time = 0;
        IsPause = false;
    }

    private void OnLoginResultFailAction(string obj)
    {
        IsPause = false;
        countDownTime = 5f;
        time = 0;
        IsPause = false;
    }

    private void OnSendInviteFailAction(string obj)
    {
        IsPause = false;
        countDownTime = 5f;
        time = 0;
        IsPause = false;
    }

    private void OnSendInviteCancelledAction()
    {
        IsPause = false;
        countDownTime = 5f;
        time = 0;
        IsPause = false;
    }

    private void OnLoginResultCanceledAction()
    {
        IsPause = false;
        countDownTime = 5f;
        time = 0;
        IsPause = false;
    }
}
