// Stand-in of the mobile social plug-in (Facebook for Android); the plug-in and the sign-in service
// cannot be had here. A plain local stand-in: login always succeeds with a local session, and
// every answer is made from what the caller passed. It prints what it is asked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum HTTPVerb { GET, POST, DELETE }

	public enum FacebookSessionDefaultAudience { None, OnlyMe, Friends, Everyone }

	public static class FacebookManager
	{
		public static Action preLoginSucceededEvent;
		public static Action<string> loginFailedEvent;
		public static Action reauthorizationSucceededEvent;
		public static Action<string> dialogCompletedWithUrlEvent;
		public static Action<string> dialogFailedEvent;

		internal static void Raise(Action evt)
		{
			if (evt != null) evt();
		}

		internal static void Raise(Action<string> evt, string value)
		{
			if (evt != null) evt(value);
		}
	}

	public static class FacebookAndroid
	{
		static string accessToken;
		static List<object> permissions = new List<object>();

		public static void init(bool printDebug)
		{
			Debug.Log("Facebook stand-in: init");
		}

		public static void login()
		{
			loginWithPublishPermissions(new string[0]);
		}

		public static void loginWithPublishPermissions(string[] publishPermissions)
		{
			Debug.Log("Facebook stand-in: login with [" + string.Join(", ", publishPermissions) + "]");
			accessToken = "local-session";
			addPermissions(publishPermissions);
			FacebookManager.Raise(FacebookManager.preLoginSucceededEvent);
		}

		public static void reauthorizeWithPublishPermissions(string[] publishPermissions, FacebookSessionDefaultAudience audience)
		{
			Debug.Log("Facebook stand-in: reauthorize with [" + string.Join(", ", publishPermissions) + "] for " + audience);
			addPermissions(publishPermissions);
			FacebookManager.Raise(FacebookManager.reauthorizationSucceededEvent);
		}

		public static bool isSessionValid()
		{
			return accessToken != null;
		}

		public static string getAccessToken()
		{
			return accessToken;
		}

		public static List<object> getSessionPermissions()
		{
			return new List<object>(permissions);
		}

		public static void showDialog(string dialogType, Dictionary<string, string> parameters)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in parameters)
				pairs.Add(pair.Key + "=" + Uri.EscapeDataString(pair.Value));

			string url = "fbconnect://success?dialog=" + dialogType + "&" + string.Join("&", pairs);
			Debug.Log("Facebook stand-in: dialog " + url);
			FacebookManager.Raise(FacebookManager.dialogCompletedWithUrlEvent, url);
		}

		static void addPermissions(string[] added)
		{
			foreach (string permission in added)
				if (!permissions.Contains(permission))
					permissions.Add(permission);
		}
	}

	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		public bool debugRequests;
		public string appAccessToken;

		/// <summary>
		/// The token is built locally from the id and secret and handed back before this returns,
		/// where the plug-in asks the service for it.
		/// </summary>
		public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler)
		{
			appAccessToken = appId + "|" + appSecret;
			Debug.Log("Facebook stand-in: app access token for " + appId);
			completionHandler(appAccessToken);
		}

		/// <summary>
		/// Nothing is sent: the handler runs before this returns, with no error and a dictionary
		/// that only echoes the path and verb, where the plug-in sends the request and answers
		/// later with the service's reply.
		/// </summary>
		public void graphRequest(string graphPath, HTTPVerb httpMethod, Action<string, object> completionHandler)
		{
			Debug.Log("Facebook stand-in: graph request " + httpMethod + " " + graphPath);
			Dictionary<string, object> result = new Dictionary<string, object>();
			result["path"] = graphPath;
			result["method"] = httpMethod.ToString();
			result["success"] = true;
			completionHandler(null, result);
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Dictionary<string, object> dict = obj as Dictionary<string, object>;
			if (dict == null)
			{
				Debug.Log(obj == null ? "null" : obj.ToString());
				return;
			}

			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, object> pair in dict)
				pairs.Add(pair.Key + ": " + pair.Value);
			Debug.Log("{ " + string.Join(", ", pairs) + " }");
		}
	}
}
