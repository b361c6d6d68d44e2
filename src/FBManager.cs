// The game's wrapper over the Facebook sign-in service (plain): login, invitable friends, invites;
// each outcome reaches the Action the caller set.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;

public class FBManager
{
    /// <summary>
    /// Callers set these before starting a request, and any one left null is simply skipped when
    /// its outcome arrives.
    /// </summary>
    public Action LoginResultSuccessAction;
    public Action<string> LoginResultFailAction;
    public Action LoginResultCanceledAction;
    public Action<List<JSONNode>> GetInvitableFriendsSuccessAction;
    public Action<string> GetInvitableFriendsFailAction;
    public Action SendInviteSuccessAction;
    public Action<string> SendInviteFailAction;
    public Action SendInviteCancelledAction;

    public bool IsLogin
    {
        get { return FB.IsLoggedIn; }
    }

    public void FirstLogin()
    {
        // FB.Init runs first when the SDK is not yet initialized and then calls Login itself;
        // otherwise Login runs at once.
        if (FB.IsInitialized) Login();
        else FB.Init(Login);
    }

    void Login()
    {
        // Asks for read access to the public profile and the friend list, and Answer routes the
        // result to the login actions.
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" },
            result => Answer(result, LoginResultSuccessAction, LoginResultFailAction, LoginResultCanceledAction));
    }

    public void GetInvitableFriends()
    {
        // On success the Graph API answer's "data" array is copied into a list of JSON nodes,
        // while an error reaches the fail action instead.
        FB.API("/me/invitable_friends", HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                if (GetInvitableFriendsFailAction != null) GetInvitableFriendsFailAction(result.Error);
                return;
            }
            if (GetInvitableFriendsSuccessAction != null)
                GetInvitableFriendsSuccessAction(new List<JSONNode>(JSON.Parse(result.RawResult)["data"]));
        });
    }

    public void Send50InviteWithHandle(string message, List<string> to)
    {
        // The named callback argument skips the optional parameters of AppRequest that sit between
        // to and callback.
        FB.AppRequest(message, to,
            callback: result => Answer(result, SendInviteSuccessAction, SendInviteFailAction, SendInviteCancelledAction));
    }

    // An error, a cancel or a success reaches the matching action, when one is set.
    static void Answer(IResult result, Action success, Action<string> fail, Action cancelled)
    {
        // The error is checked first, so a result with an error counts as failed even if it is
        // also cancelled; success requires neither.
        if (!string.IsNullOrEmpty(result.Error))
        {
            if (fail != null) fail(result.Error);
        }
        else if (result.Cancelled)
        {
            if (cancelled != null) cancelled();
        }
        else if (success != null)
        {
            success();
        }
    }
}
