/*
 * Drives Facebook and Twitter features through plugin types that are looked up only by name at
 * runtime, so the game still builds and runs when those plugins are absent; calls that need a
 * missing plugin skip their work or log an error. Initialize wires plugin events to the private
 * handlers here and starts both plugins, and the login, post and follow calls then invoke plugin
 * methods by reflection. Twitter work is serialized through the shared twitterLoginStatus field:
 * each coroutine waits while it reads PendingLogin and sets that state itself before handing a
 * request to the plugin, and the login handlers move it on when the plugin reports back. Facebook
 * session changes reach callers through the two static events.
 */
using System;
using elbeRo.Extensions;
using elbeRo.General.DependencyManagement;
using elbeRo.Social.UI;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using elbeRo.General;
using elbeRo.Platform.Ads;
using elbeRo.Social.TwitterBindings;
using elbeRo.Social.FacebookBindings;
using P31RestKit.MiniJSON;

namespace elbeRo.Platform.Social
{
	public static class SocialNetworkingManager
	{
		/// <summary>
		/// Raised only from the Facebook manager's sessionOpenedEvent, and only after InitFacebook
		/// has hooked that event up.
		/// </summary>
		public static event Action OnFacebookSessionOpened;

		/// <summary>
		/// Raised by LogoutFromFacebook right after the plugin logout call, not by any plugin
		/// callback.
		/// </summary>
		public static event Action OnFacebookSessionClosed;

		/// <summary>
		/// States for twitterLoginStatus. Only Initialized, PendingLogin, LoggedIn and FailedLogin
		/// are assigned in this class, and None is the field's starting value. PendingLogin also
		/// marks posts and follow requests as in flight.
		/// </summary>
		public enum LoginStatus
		{
			None,
			PendingInitialization,
			Initialized,
			PendingLogin,
			SessionOpened,
			PendingReauthorization,
			LoggedIn,
			FailedLogin,
		}

		/// <summary>
		/// Cached delegate to the platform plugin's static isSessionValid. It is built on the first
		/// read of IsFacebookSessionValid, so later reads skip the reflection lookup.
		/// </summary>
		private static Func<bool> isSessionValidMethod;

		/// <summary>
		/// False when the platform type is missing or the method can't be bound. A failed bind
		/// leaves the cache null, so the bind is tried again on the next read.
		/// </summary>
		public static bool IsFacebookSessionValid 
		{
			get
			{
				Type pluginType = GetPlatformFacebookType();
				if(pluginType != null)
				{
					if(isSessionValidMethod == null)
					{
						isSessionValidMethod = pluginType.CreateMethodDelegate<Func<bool>>(null, "isSessionValid", BindingFlags.Public | BindingFlags.Static);
					}
					if(isSessionValidMethod != null)
						return isSessionValidMethod();
				}
				return false;
			}
		}

		public static bool IsFacebookPluginPresent
		{
			get
			{
				return GetPlatformFacebookType() != null;
			}
		}

		public static bool IsTwitterPluginPresent
		{
			get
			{
				return GetTwitterPlatformType() != null;
			}
		}

		/// <summary>
		/// Shared state read by every Twitter coroutine here. It stays None until InitTwitter finds
		/// the plugin.
		/// </summary>
		private static LoginStatus twitterLoginStatus;

		/// <summary>
		/// Asks the plugin on each read instead of using twitterLoginStatus, so the answer comes
		/// from the plugin rather than the cached state.
		/// </summary>
		public static bool IsTwitterLoggedIn
		{
			get
			{
				Type pluginType = GetTwitterPlatformType();
				if (pluginType != null)
				{
					MethodInfo m = pluginType.GetMethod("isLoggedIn", BindingFlags.Public | BindingFlags.Static);
					return (bool)m.Invoke(null, null);
				}
				return false;
			}
		}

		/// <summary>
		/// Facebook type whose singleton instance serves the posting, score and graph calls. Login,
		/// session checks and dialogs use the platform type instead.
		/// </summary>
		private static Type GetFacebookType()
		{
			return Type.GetType("Prime31.Facebook,Assembly-CSharp-firstpass");
		}
		
		/// <summary>
		/// Reads the static instance property, finds a public instance method by name alone and
		/// invokes it on that instance, or returns null when the type is missing. Callers pass an
		/// object[], which C# hands over as the params array itself, so each element becomes one
		/// method argument.
		/// </summary>
		private static object InvokeOnFacebookInstance(string methodName, params object[] parameter)
		{
			Type t = GetFacebookType();
			if (t!=null)
			{
				PropertyInfo instProp = t.GetProperty("instance", BindingFlags.Public | BindingFlags.Static);
				object inst = instProp.GetGetMethod().Invoke(null, null);
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
				return m.Invoke(inst, parameter);
			}
			return null;
		}

		/// <summary>
		/// Picks the method by its parameter types as well as its name, for plugin methods that
		/// have several overloads. In FacebookLike the three trailing arguments are gathered into
		/// the params array.
		/// </summary>
		private static object InvokeOnFacebookInstance(string methodName, Type[] types, params object[] parameter)
		{
			Type t = GetFacebookType();
			if (t!=null)
			{
				PropertyInfo instProp = t.GetProperty("instance", BindingFlags.Public | BindingFlags.Static);
				object inst = instProp.GetGetMethod().Invoke(null, null);

				MethodInfo m = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, types);
				return m.Invoke(inst, parameter);
			}
			return null;
		}

		/// <summary>
		/// Android Facebook plugin type. Init, session checks, login, logout and dialogs all go
		/// through its static methods.
		/// </summary>
		private static Type GetPlatformFacebookType()
		{
			return Type.GetType("Prime31.FacebookAndroid,Assembly-CSharp-firstpass");
		}

		private static Type GetFacebookComboType()
		{
			return Type.GetType("Prime31.FacebookBinding,Assembly-CSharp-firstpass");
		}

		/// <summary>
		/// Type that exposes the static sessionOpenedEvent hooked in InitFacebook.
		/// </summary>
		private static Type GetFacebookManagerType()
		{
			return Type.GetType("Prime31.FacebookManager,Assembly-CSharp-firstpass");
		}

		/// <summary>
		/// Android Twitter plugin type. When it is missing, login reports false and posts and
		/// follows are skipped.
		/// </summary>
		private static Type GetTwitterPlatformType()
		{
			return Type.GetType("Prime31.TwitterAndroid,Assembly-CSharp-firstpass");
		}

		/// <summary>
		/// Reads the Twitter key and secret from runtime settings, with an empty string when one is
		/// unset, and starts Facebook before Twitter.
		/// </summary>
		public static void Initialize()
		{
			InitFacebook();
			InitTwitter(RuntimePlayerSettings.Get("twitterKey", string.Empty), RuntimePlayerSettings.Get("twitterSecret", string.Empty));
		}

		/// <summary>
		/// Bound by name through reflection in InitFacebook, so renaming it makes that GetMethod
		/// return null and breaks the hookup.
		/// </summary>
		private static void HandleSessionOpenedEvent()
		{
			if(OnFacebookSessionOpened != null)
				OnFacebookSessionOpened();
		}

		/// <summary>
		/// Hooks the session-opened event first, then calls the plugin's init with true and
		/// setSessionLoginBehavior with 1. Each half logs an error and is skipped if its type is
		/// missing. Calling this again adds the handler a second time.
		/// </summary>
		public static void InitFacebook()
		{
			Type type = GetFacebookManagerType();
			if(type != null)
			{
				var eventInfo = type.GetEvent("sessionOpenedEvent", BindingFlags.Public | BindingFlags.Static);
				var d = Delegate.CreateDelegate(eventInfo.EventHandlerType, null, typeof(SocialNetworkingManager).GetMethod("HandleSessionOpenedEvent", BindingFlags.Static | BindingFlags.NonPublic));
				eventInfo.AddEventHandler(null, d);
			}
			else
			{
				Debug.LogError("Facebook manager not present");
			}

			type = GetPlatformFacebookType();
			if (type != null)
			{
				MethodInfo m = type.GetMethod("init", BindingFlags.Static | BindingFlags.Public);
				m.Invoke(null, new object[]{true});
				m = type.GetMethod("setSessionLoginBehavior", BindingFlags.Static | BindingFlags.Public);
				m.Invoke(null, new object[]{1});
			}
			else
			{
				Debug.LogError("Facebook plugin not present");
			}
		}

		/// <summary>
		/// Starts the plugin with the key and secret and marks the state Initialized. Without the
		/// plugin the state keeps its current value.
		/// </summary>
		public static void InitTwitter(string twitterKey, string twitterSecret)
		{
			Type managerType = Type.GetType("Prime31.TwitterManager,Assembly-CSharp-firstpass");
			if (managerType != null)
			{
				// Each plugin event gets the private handler named Twitter_ plus the event's name.
				foreach (EventInfo eventInfo in managerType.GetEvents(BindingFlags.Public | BindingFlags.Static))
				{
					MethodInfo handler = typeof(SocialNetworkingManager).GetMethod("Twitter_" + eventInfo.Name, BindingFlags.Static | BindingFlags.NonPublic);
					// Events without a matching handler are skipped. A handler whose signature
					// doesn't fit the event's delegate type would make CreateDelegate throw.
					if (handler != null)
						eventInfo.AddEventHandler(null, Delegate.CreateDelegate(eventInfo.EventHandlerType, null, handler));
				}
			}
			Type pluginType = GetTwitterPlatformType();
			if (pluginType != null)
			{
				MethodInfo m = pluginType.GetMethod("init", BindingFlags.Public | BindingFlags.Static);
				m.Invoke(null, new object[]{twitterKey, twitterSecret});
				twitterLoginStatus = LoginStatus.Initialized;
			}
		}

		/// <summary>
		/// Does nothing when a session is already valid; otherwise it logs in with an empty
		/// permission list.
		/// </summary>
		public static void LoginToFacebook()
		{
			if (!IsFacebookSessionValid)
			{
				LoginToFacebook(new string[0]);
			}
		}

		/// <summary>
		/// Finds the loginWithReadPermissions overload that takes a string array. The array is
		/// wrapped in an object[] so it is passed as one argument rather than spread out as
		/// several.
		/// </summary>
		public static void LoginToFacebook(string[] permissions)
		{
			if (!IsFacebookSessionValid)
			{
				Type type = GetPlatformFacebookType();
				if(type != null)
				{
					MethodInfo m = type.GetMethod("loginWithReadPermissions", BindingFlags.Static | BindingFlags.Public, new []{typeof(string[])});
					if(m != null)
					{
						m.Invoke(null, new object[]{permissions});
					}
				}
			}
		}

		/// <summary>
		/// OnFacebookSessionClosed fires after the logout call whether or not a session was open.
		/// Nothing fires when the plugin type is missing.
		/// </summary>
		public static void LogoutFromFacebook()
		{
			Type type = GetPlatformFacebookType();
			if(type != null)
			{
				MethodInfo m = type.GetMethod("logout", BindingFlags.Static | BindingFlags.Public);
				m.Invoke(null, null);

				if(OnFacebookSessionClosed != null)
					OnFacebookSessionClosed();
			}
		}

		/// <summary>
		/// Runs the login as a coroutine; onComplete receives true only when the state ends as
		/// LoggedIn.
		/// </summary>
		public static void LoginToTwitter(Action<bool> onComplete)
		{
			elbeRo.General.Coroutine.Create(LoginToTwitter_Internal(onComplete), true, null);
		}

		private static IEnumerator LoginToTwitter_Internal(Action<bool> onComplete)
		{
			while (twitterLoginStatus == LoginStatus.PendingInitialization)
				yield return null;
			// Only the Initialized state starts a login, so None and FailedLogin fall straight
			// through to the callback with false. A plugin-reported failure resets the state to
			// Initialized, so the next call can try again.
			if (twitterLoginStatus == LoginStatus.Initialized)
			{
				if (!IsTwitterLoggedIn)
				{
					Type pluginType = GetTwitterPlatformType();
					if (pluginType != null)
					{
						// Set before the dialog is shown so the wait below holds until
						// Twitter_loginSucceededEvent or Twitter_loginFailedEvent changes it.
						twitterLoginStatus = LoginStatus.PendingLogin;

						MethodInfo m = pluginType.GetMethod("showLoginDialog", BindingFlags.Public | BindingFlags.Static);
						m.Invoke(null, null);
					}
					else
					{
						twitterLoginStatus = LoginStatus.FailedLogin;
					}
				}
				else
				{
					// The plugin already has a login, so the cached state is brought in line and
					// the callback gets true.
					twitterLoginStatus = LoginStatus.LoggedIn;
				}
			}

			while (twitterLoginStatus == LoginStatus.PendingLogin)
				yield return null;

			// Example: the dialog is shown, the plugin reports failure, the handler sets
			// Initialized, the wait ends and onComplete(false) runs.
			if(onComplete != null)
				onComplete(twitterLoginStatus == LoginStatus.LoggedIn);
		}

		/// <summary>
		/// The outcome is reported only through the post handlers' log lines, not back to the
		/// caller.
		/// </summary>
		public static void PostTwitterUpdate(string update)
		{ 
			Debug.Log("Twitter: posting update: " + update);
			elbeRo.General.Coroutine.Create(PostTwitterUpdate_Internal(update), true, null);
		}

		private static IEnumerator PostTwitterUpdate_Internal(string update)
		{
			// Waits while a login or an earlier request is in flight. It then sets PendingLogin
			// itself, so later Twitter calls queue behind this one.
			while (twitterLoginStatus == LoginStatus.PendingLogin)
				yield return null;

			Type pluginType = GetTwitterPlatformType();
			if (pluginType != null)
			{
				twitterLoginStatus = LoginStatus.PendingLogin;
				MethodInfo m = pluginType.GetMethod("postStatusUpdate", BindingFlags.Public | BindingFlags.Static, new []{typeof(string)});
				m.Invoke(null, new object[] { update });
			}
		}

		/// <summary>
		/// The Conditional attribute removes calls to this overload from any build without
		/// UNITY_ANDROID, so the byte-array image post runs only on Android builds.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_ANDROID")]
		public static void PostTwitterUpdateWithImage(string update, byte[] image)
		{
			elbeRo.General.Coroutine.Create(PostTwitterUpdateWithImage_Internal(update, image), true, null);
		}

		private static IEnumerator PostTwitterUpdateWithImage_Internal(string update, byte[] image)
		{
			while (twitterLoginStatus == LoginStatus.PendingLogin)
				yield return null;

			Type pluginType = GetTwitterPlatformType();
			if (pluginType != null)
			{ 
				twitterLoginStatus = LoginStatus.PendingLogin;
				MethodInfo m = pluginType.GetMethod("postStatusUpdate", BindingFlags.Public | BindingFlags.Static, new []{typeof(string), typeof(byte[])});
				if(m != null)
					m.Invoke(null, new object[] { update, image});
			}
		}

		/// <summary>
		/// Calls are kept when either UNITY_IPHONE or UNITY_IOS is defined, so this path-based
		/// overload serves iOS builds.
		/// </summary>
		[System.Diagnostics.Conditional("UNITY_IPHONE")]
		[System.Diagnostics.Conditional("UNITY_IOS")]
		public static void PostTwitterUpdateWithImage(string update, string pathToImage)
		{
			elbeRo.General.Coroutine.Create(PostTwitterUpdateWithImage_Internal(update, pathToImage), true, null);
		}

		private static IEnumerator PostTwitterUpdateWithImage_Internal(string update, string pathToImage)
		{
			while (twitterLoginStatus == LoginStatus.PendingLogin)
				yield return null;

			Type pluginType = GetTwitterPlatformType();
			if (pluginType != null)
			{ 
				twitterLoginStatus = LoginStatus.PendingLogin;
				MethodInfo m = pluginType.GetMethod("postStatusUpdate", BindingFlags.Public | BindingFlags.Static, new []{typeof(string), typeof(string)});
				if(m != null)
					m.Invoke(null, new object[] { update, pathToImage});
			}
		}

		/// <summary>
		/// Sends a POST to the friendships/create endpoint of the Twitter REST API with screen_name
		/// as the only parameter. The request handlers log the outcome.
		/// </summary>
		public static void FollowOnTwitter(string screenName)
		{
			elbeRo.General.Coroutine.Create(FollowOnTwitter_Internal(screenName), true, null);
		}

		private static IEnumerator FollowOnTwitter_Internal(string screenName)
		{
			while (twitterLoginStatus == LoginStatus.PendingLogin)
				yield return null;

			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("screen_name", screenName);

			Debug.Log("Twitter: request - start following: " + screenName);

			Type pluginType = GetTwitterPlatformType();
			if (pluginType != null)
			{ 
				twitterLoginStatus = LoginStatus.PendingLogin;
				// Looked up by name only, so GetMethod throws AmbiguousMatchException if the
				// plugin has more than one public static performRequest.
				MethodInfo m = pluginType.GetMethod("performRequest", BindingFlags.Public | BindingFlags.Static);
				if(m != null)
					m.Invoke(null, new object[] {"POST", "1.1/friendships/create.json", parameters});
			}
		}

		/// <summary>
		/// Calls postMessage on the Facebook singleton. The plugin decides when onCompleted is
		/// invoked and with what values.
		/// </summary>
		public static void PostFacebookMessage(string message, Action<string, object> onCompleted)
		{
			InvokeOnFacebookInstance("postMessage", new object[]{message, onCompleted});
		}

		/// <summary>
		/// Passes the dialog type and the string parameters straight to the platform plugin's
		/// showDialog.
		/// </summary>
		public static void ShowFacebookShowDialog(string dialogType, Dictionary<string, string> parameters)
		{
			Type type = GetPlatformFacebookType();
			if(type != null)
			{
				MethodInfo m = type.GetMethod("showDialog", BindingFlags.Static | BindingFlags.Public);
				m.Invoke(null, new object[]{dialogType, parameters});
			}
		}

		public static void ShowFacebookShareDialog(Dictionary<string, object> parameters)
		{
			Type type = GetPlatformFacebookType();
			if(type != null)
			{
				MethodInfo m = type.GetMethod("showFacebookShareDialog", BindingFlags.Static | BindingFlags.Public);
				m.Invoke(null, new object[]{parameters});
			}
		}

		public static void PostFacebookMessageWithLink(string message, string link, string linkName, Action<string, object> onCompleted)
		{
			InvokeOnFacebookInstance("postMessageWithLink", new object[]{message, link, linkName, onCompleted});
		}

		public static void PostFacebookMessageWithLinkAndLinkToImage(string message, string link, string linkName, string imageLink, string imageCaption, Action<string, object> onCompleted)
		{
			InvokeOnFacebookInstance("postMessageWithLinkAndLinkToImage", new object[]{message, link, linkName, imageLink, imageCaption, onCompleted});
		}

		/// <summary>
		/// Posts a like of target for the given user through the graph path "&lt;id&gt;/og.likes",
		/// with target sent as the "object" parameter. For example, id 42 gives "42/og.likes".
		/// </summary>
		public static void FacebookLike(string userFBId, string target)
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add("object", target);
			InvokeOnFacebookInstance("graphRequest", new []{typeof(string), typeof(string), typeof(Dictionary<string, string>)}, string.Format("{0}/og.likes", userFBId), "POST", dict);
		}

		/// <summary>
		/// Passes the score and the optional callback to the singleton's postScore; a null callback
		/// goes through unchanged.
		/// </summary>
		public static void FacebookPostScore(int score, Action<bool> onComplete = null)
		{
			InvokeOnFacebookInstance("postScore", new object[]{score, onComplete});
		}

		#region Twitter Event Handler

		/// <summary>
		/// Resets the state to Initialized rather than FailedLogin. That lets a waiting
		/// LoginToTwitter exit with false and lets a later call try again.
		/// </summary>
		private static void Twitter_loginFailedEvent(string error)
		{
			twitterLoginStatus = LoginStatus.Initialized;
			Debug.LogError(error);
		}

		/// <summary>
		/// Ends the login wait so the callback gets true; userName is not kept.
		/// </summary>
		private static void Twitter_loginSucceededEvent(string userName)
		{
			twitterLoginStatus = LoginStatus.LoggedIn;
		}

		private static void Twitter_postFailedEvent(string error)
		{
			Debug.LogError(error);
		}

		private static void Twitter_postSucceededEvent(object obj)
		{
			Debug.Log("Twitter: post update successful!");
		}

		private static void Twitter_requestFailedEvent(string error)
		{
			Debug.LogError(error);
		}

		/// <summary>
		/// Hands the response object to a utility logObject method when that type loads.
		/// </summary>
		private static void Twitter_requestSucceededEvent(object obj)
		{
			Debug.Log("Twitter: request successful!");

			Type pluginType = Type.GetType("Prime31.Utils,Assembly-CSharp-firstpass");
			if (pluginType != null)
			{
				MethodInfo m = pluginType.GetMethod("logObject", BindingFlags.Public | BindingFlags.Static);
				m.Invoke(null, new []{obj});
			}
		}
		#endregion

		/// <summary>
		/// Same answer as IsFacebookSessionValid.
		/// </summary>
		public static bool IsFacebookLoggedIn()
		{
			return IsFacebookSessionValid;
		}

	}
}
