using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Logs in to Facebook, asks for publish permissions once the session is valid, and then opens the
/// app request dialog.
/// </summary>
public class InviteFriendsTrigger : NGUIClickTrigger
{
    private const string APP_ID = "YOUR_FACEBOOK_APP_ID";

    /// <summary>
    /// When invoked indirectly by some class/object this method should be used
    /// instead of OnClick() event.
    /// </summary>
    protected override void OnActivateAction ()
    {
        base.OnActivateAction();
        
        Facebook.instance.debugRequests = true;

        // listen to all the events so we can log them
        FacebookManager.preLoginSucceededEvent += FacebookLogin;
        FacebookManager.reauthorizationSucceededEvent += FacebookReauth;
        FacebookManager.dialogCompletedWithUrlEvent += DialogSuccess;
        FacebookManager.dialogFailedEvent += DialogFailure;

        // check for session validity and go through the login process if necessary
        FacebookAndroid.init(true);
        // Login success fires FacebookLogin, which asks for publish permissions. That success
        // fires FacebookReauth, which opens the invite dialog.
        FacebookAndroid.login();
    }

    private void FacebookLogin()
    {
        FacebookManager.preLoginSucceededEvent -= FacebookLogin;
        var accessToken = FacebookAndroid.getAccessToken();
        var isValid = FacebookAndroid.isSessionValid();
        if (isValid)
        {
            var permissions = new string[] { "publish_actions", "publish_stream" };
            // Publish rights are requested with an only-me audience. An invalid session ends the
            // flow here, with no dialog shown.
            FacebookAndroid.reauthorizeWithPublishPermissions(permissions, FacebookSessionDefaultAudience.OnlyMe);
        }
        else
        {
            StopListening();
        }
    }

    private void FacebookReauth()
    {
        FacebookManager.reauthorizationSucceededEvent -= FacebookReauth;
        Debug.Log("Reauthentication succeeded!");

        // Copies the session token into Facebook.instance before the request dialog opens.
        Facebook.instance.appAccessToken = FacebookAndroid.getAccessToken();

        InviteFriends();
    }

    private void InviteFriends()
    {
        // This will open up a dialog where the user can select friends to invite.  The optional object can be used
        // to filter by a specific user (or users) or only friends that have accepted the terms of service for the app.
        // Reference: https://developers.facebook.com/docs/reference/dialogs/requests/
        var dict = new Dictionary<string, string>();
        dict["message"] = "Inviting Friends";
        dict["title"] = "Axle App Invite";
        dict["app_id"] = APP_ID;
        // The dialog result arrives through DialogSuccess or DialogFailure, which log it and end
        // the flow.
        FacebookAndroid.showDialog("apprequests", dict);
    }

    void DialogSuccess(string msg)
    {
        StopListening();
        Debug.Log("Dialog Success! Message: " + msg);
    }

    void DialogFailure(string msg)
    {
        StopListening();
        Debug.Log("Dialog Failure! Error: " + msg);
    }

    /// <summary>
    /// The flow has ended: this click's handlers come off, so the next click and the other
    /// triggers' logins do not run it again.
    /// </summary>
    private void StopListening()
    {
        FacebookManager.preLoginSucceededEvent -= FacebookLogin;
        FacebookManager.reauthorizationSucceededEvent -= FacebookReauth;
        FacebookManager.dialogCompletedWithUrlEvent -= DialogSuccess;
        FacebookManager.dialogFailedEvent -= DialogFailure;
    }
}
