using UnityEngine;
using System;
using Prime31;

/// <summary>
/// Logs in with publish permissions, fetches an app access token, and then posts scoreToPost to the
/// player's scores.
/// </summary>
public class PostScoreTrigger : NGUIClickTrigger
{
    private const string APP_ID = "YOUR_FACEBOOK_APP_ID";
    private const string APP_SECRET = "YOUR_FACEBOOK_APP_SECRET";

    /// <summary>
    /// Read only when the graph request is built after the token arrives, so it can change until
    /// then.
    /// </summary>
    public int scoreToPost = 0;

    /// <summary>
    /// When invoked indirectly by some class/object this method should be used
    /// instead of OnClick() event.
    /// </summary>
    protected override void OnActivateAction ()
    {
        base.OnActivateAction();

        // listen to all the events so we can log them
        FacebookManager.preLoginSucceededEvent += FacebookLogin;
        FacebookManager.loginFailedEvent += FacebookLoginFailed;

        var permissions = new string[] { "publish_actions", "publish_stream" };

        // check for session validity and go through the login process if necessary
        FacebookAndroid.init(true);
        FacebookAndroid.loginWithPublishPermissions(permissions);
    }

    private void FacebookLogin()
    {
        StopListening();
        Debug.Log("FACEBOOK LOGIN SUCCEEDED!");
        var isValid = FacebookAndroid.isSessionValid();
        if (isValid)
        {
            // OnAccessTokenRetrieved runs only if the session is valid after login. Otherwise
            // nothing is posted.
            Facebook.instance.getAppAccessToken(APP_ID, APP_SECRET, OnAccessTokenRetrieved);
        }
    }

    private void FacebookLoginFailed(string error)
    {
        StopListening();
        Debug.Log("Facebook login failed with error: " + error);
    }

    /// <summary>
    /// The login has answered this click: its handlers come off, so the next click and the other
    /// triggers' logins do not run this flow again.
    /// </summary>
    private void StopListening()
    {
        FacebookManager.preLoginSucceededEvent -= FacebookLogin;
        FacebookManager.loginFailedEvent -= FacebookLoginFailed;
    }

    protected void OnAccessTokenRetrieved(string accessToken)
    {
        Debug.Log("Facebook successfully connected!");

        // Query session permissions and print out number and value of each permission obtained
        var permissions = FacebookAndroid.getSessionPermissions();
        // Logging only. The score post below runs whatever permissions were granted.
        Debug.Log("#Permissions: " + permissions.Count);
        foreach(String p in permissions)
        {
            Debug.Log("Permission: " + p);
        }

        // Since permissions has been granted, user has already logged in and can perform
        // social actions with the game
        Facebook.instance.graphRequest(
                "me/scores?score="+scoreToPost+"&access_token="+Facebook.instance.appAccessToken, 
                HTTPVerb.POST,
                OnGraphRequest);
    }

    public void OnGraphRequest(string error, object result)
    {
        Debug.Log("Graph request complete with message: " + error);
        Utils.logObject(result);
    }
}
