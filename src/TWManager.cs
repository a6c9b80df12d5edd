using UnityEngine;
using System.Collections.Generic;
using System;
using Prime31;
using LannoLin.JSON;

public class TWManager
{

	#region : Variables
	private Action<bool> loginCallbackInstance;

	private Action<bool> postDialogHandlerInstance;
	private Action<bool> postRequestHandlerInstance;

	private Action<bool> followeUsStatusCallback;
	private Action<bool> makeFollowUsCallback;

	public string TWUserName = string.Empty;

	#endregion

	#region : Constructor
	/// <summary>
	/// Handlers are attached to static plugin events, so each instance stays attached until
	/// UnregisterDelegates is called.
	/// </summary>
	public TWManager()
	{
		RegisterDelegates ();
		Init ();
	}
	#endregion

	#region : Register Delegate to get Result Send by Plugin
	private void RegisterDelegates()
	{
		TwitterManager.loginSucceededEvent += loginSucceeded;
		TwitterManager.loginFailedEvent += loginFailed;
		TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
		TwitterManager.requestDidFailEvent += requestDidFailEvent;
		TwitterManager.tweetSheetCompletedEvent += tweetSheetCompletedEvent;
	}
	public void UnregisterDelegates()
	{
		TwitterManager.loginSucceededEvent -= loginSucceeded;
		TwitterManager.loginFailedEvent -= loginFailed;
		TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
		TwitterManager.requestDidFailEvent -= requestDidFailEvent;
		TwitterManager.tweetSheetCompletedEvent -= tweetSheetCompletedEvent;
	}
	#endregion

	#region : Public Utility

	/// <summary>
	/// Initialises the plugin.
	/// </summary>
	private void Init()
	{
		TwitterCombo.init( "YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
	}

	/// <summary>
	/// Login the specified isLoggedIn.
	/// </summary>
	/// <param name="isLoggedIn">If set to <c>true</c> is logged in.</param>
	public void Login(Action<bool> isLoggedIn)
	{
		// A null argument keeps the earlier stored callback, which then gets this login's result.
		if(isLoggedIn != null)
		{
			loginCallbackInstance = isLoggedIn;
		}
		// When already signed in, the callback fires at once and no dialog is shown.
		if (TwitterCombo.isLoggedIn())
		{
			TWUserName = TwitterCombo.loggedInUsername();
			LogMsg( "Successfully logged in to Twitter: " + TWUserName );
			if(loginCallbackInstance != null)
			{
				loginCallbackInstance(true);
			}
		}
		else
		{
			TwitterCombo.showLoginDialog();
		}
	}

	/// <summary>
	/// The form the event screens use, with a session; this plugin keeps no session object, so the
	/// callback gets none.
	/// </summary>
	public void Login(Action<bool, TwitterKit.Unity.TwitterSession> isLoggedIn)
	{
		Login((bool result) => isLoggedIn(result, null));
	}

	/// <summary>
	/// Logout from system.
	/// </summary>
	public void Logout()
	{
		TwitterCombo.logout();
	}

	/// <summary>
	/// Determines whether this instance is user loggin.
	/// </summary>
	/// <returns><c>true</c> if this instance is user loggin; otherwise, <c>false</c>.</returns>
	public bool isUserLoggin()
	{
		return TwitterCombo.isLoggedIn();
	}

	/// <summary>
	/// Posts the dialog with text message.
	/// </summary>
	/// <param name="Messages">Messages.</param>
	/// <param name="completionHandler">Completion handler.</param>
	public void PostDialog( string Messages = "", Action<bool> completionHandler = null )
	{
		// Overwrites any earlier pending post callback; only the latest one is called.
		postDialogHandlerInstance = completionHandler;
		LogMsg (  "requestDidFinishEvent ::::  " + Messages);
		TwitterCombo.postStatusUpdate( Messages );
	}

	/// <summary>
	/// Posts the dialog with text message and image.
	/// </summary>
	/// <param name="Messages">Messages.</param>
	/// <param name="imgPath">Image path.</param>
	/// <param name="completionHandler">Completion handler.</param>
	public void PostDialog( string Messages, string imgPath, Action<bool> completionHandler )
	{
		postDialogHandlerInstance = completionHandler;
		TwitterCombo.postStatusUpdate( Messages, imgPath );
	}

	/// <summary>
	/// The form the event screens use, with the session from Login; the plugin posts as the logged-in
	/// user.
	/// </summary>
	public void PostDialog(string Messages, TwitterKit.Unity.TwitterSession session, Action<bool> completionHandler)
	{
		PostDialog(Messages, completionHandler);
	}

	/// <summary>
	/// Posts the request to post some fields to twitter.
	/// </summary>
	/// <param name="MethodType">Method type.</param>
	/// <param name="Query">Query.</param>
	/// <param name="dict">Dictionary.</param>
	/// <param name="completionHandler">Completion handler.</param>
	public void PostRequest( string MethodType, string Query,Dictionary<string,string> dict, Action<bool> completionHandler )
	{
		postRequestHandlerInstance = completionHandler;
		TwitterCombo.performRequest(MethodType,Query,dict);
	}

	/// <summary>
	/// Follows the us status.
	/// </summary>
	/// <param name="completionHandler">Completion handler.</param>
	public void FollowUsStatus(Action<bool> completionHandler)
	{
		Dictionary<string,string> dict = new Dictionary<string, string>();
		dict.Add ("screen_name", "LannoLin");

		followeUsStatusCallback = completionHandler;

		// Result arrives through requestDidFinishEvent and is parsed in JsonResult.
		TwitterCombo.performRequest ("GET", "1.1/friendships/lookup.json", dict);
	}

	/// <summary>
	/// Makes the follow us.
	/// </summary>
	/// <param name="completionHandler">Completion handler.</param>
	public void MakeFollowUs(Action<bool> completionHandler)
	{
		Dictionary<string,string> dict = new Dictionary<string, string>();
		dict.Add ("follow", "true");
		dict.Add ("screen_name", "LannoLin");

		makeFollowUsCallback = completionHandler;

		TwitterCombo.performRequest ("POST", "1.1/friendships/create.json", dict);
	}

	#endregion

	#region : Delegate Called
	private void loginSucceeded( string username )
	{
		// With no stored callback the user name is not saved either, so TWUserName stays unset
		// after a plugin login.
		if(loginCallbackInstance != null)
		{
			LogMsg( "Successfully logged in to Twitter: " + username );
			TWUserName = username.ToString();
			loginCallbackInstance(true);
		}
	}

	/// <summary>
	/// Loginbfailed the specified error.
	/// </summary>
	/// <param name="error">Error.</param>
	private void loginFailed( string error )
	{
		if(loginCallbackInstance != null)
		{
			LogMsg( "Twitter login failed: " + error );
			loginCallbackInstance(false);
		}
	}

	/// <summary>
	/// Requests the did fail event.
	/// </summary>
	/// <param name="error">Error.</param>
	private void requestDidFailEvent( string error )
	{
		LogMsg( "requestDidFailEvent: " + error );
		// Same order as the finish handler, so a failure clears the same pending callback a
		// success would have.
		if(postDialogHandlerInstance != null)
		{
			postDialogHandlerInstance(false);
			postDialogHandlerInstance = null;
		}
		else if(postRequestHandlerInstance != null)
		{
			postRequestHandlerInstance(false);
			postRequestHandlerInstance = null;
		}
		else if(followeUsStatusCallback != null)
		{
			followeUsStatusCallback(false);
			followeUsStatusCallback = null;
		}
		else if(makeFollowUsCallback != null)
		{
			makeFollowUsCallback(false);
			makeFollowUsCallback = null;
		}
	}

	/// <summary>
	/// Requests the did finish event.
	/// </summary>
	/// <param name="result">Result.</param>
	private void requestDidFinishEvent( object result )
	{
		// The plugin gives no request id, so the result goes to the first pending callback in the
		// fixed order dialog, request, follow status, make follow. Two requests in flight at once
		// can hand a result to the wrong caller.
		LogMsg( "requestDidFinishEvent :::: 152152 " );

		if(result != null)
		{
			Prime31.Utils.logObject( result );
			if(postDialogHandlerInstance != null)
			{
				postDialogHandlerInstance(true);
				postDialogHandlerInstance = null;
			}
			else if(postRequestHandlerInstance != null)
			{
				postRequestHandlerInstance(true);
				postRequestHandlerInstance = null;
			}
			else if(followeUsStatusCallback != null)
			{
				LogMsg( result.ToString() );
				// JsonResult itself calls and clears the follow status callback.
				JsonResult(result);

			}
			else if(makeFollowUsCallback != null)
			{
				makeFollowUsCallback(true);
				makeFollowUsCallback = null;
			}
		}
		else
		{
			if(postDialogHandlerInstance != null)
			{
				postDialogHandlerInstance(false);
				postDialogHandlerInstance = null;
			}
			else if(postRequestHandlerInstance != null)
			{
				postRequestHandlerInstance(false);
				postRequestHandlerInstance = null;
			}
			else if(followeUsStatusCallback != null)
			{
				followeUsStatusCallback(false);
				followeUsStatusCallback = null;
			}
			else if(makeFollowUsCallback != null)
			{
				makeFollowUsCallback(false);
				makeFollowUsCallback = null;
			}
		}
	}

	private void tweetSheetCompletedEvent( bool didSucceed )
	{
		LogMsg( "tweetSheetCompletedEvent didSucceed: " + didSucceed );
	}

	#endregion

	#region : Private Function
	/// <summary>
	/// Jsons the result.
	/// </summary>
	/// <param name="result">Result.</param>
	private void JsonResult(object result)
	{
		string str = Json.jsonEncode(result);
		JSONArray jsonArray = JSONArray.Parse (str);
		// Only the first entry of the lookup reply is read, since one screen name is asked for.
		JSONObject jsonObject = JSONObject.Parse (jsonArray [0].ToString ());
		string connections = jsonObject.GetValue ("connections").ToString ();
		LogMsg (connections.ToString());
		// Takes the first quoted item of the connections value; only "following" counts as
		// followed, anything else reports false.
		if (connections.Split ('"') [1] == "following") {
			followeUsStatusCallback (true);
		} else {
			followeUsStatusCallback (false);
		}
		followeUsStatusCallback = null;
	}

	public void LogMsg( string msg )
	{
	}
	#endregion
}
