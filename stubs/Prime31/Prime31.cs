// Stand-in for the Prime31 Facebook, Twitter and Flurry plugins for Unity (outside code), not the real plugins: no
// service is contacted. Logging in opens a session at once (on Twitter as the local user); posts and requests answer
// success while a session is open, else failure. Flurry logs its session's start and each event it is given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public class Facebook
    {
        public static Facebook instance { get; } = new Facebook();

        public void postMessage(string message, Action<string, object> completionHandler)
        {
            Answer(message, completionHandler);
        }

        public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
        {
            Answer(message, completionHandler);
        }

        public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
        {
            Answer(message, completionHandler);
        }

        public void graphRequest(string graphPath, string httpMethod, Dictionary<string, string> parameters)
        {
            // Only logs here; unlike the real plugin, nothing is sent to the Graph API and no
            // result comes back to any handler.
            Debug.Log("[facebook] " + httpMethod + " " + graphPath + (FacebookAndroid.isSessionValid() ? "" : " failed: no session open"));
        }

        /// <summary>The handler gets whether the score was posted (a session is open).</summary>
        public void postScore(int score, Action<bool> completionHandler)
        {
            completionHandler?.Invoke(FacebookAndroid.isSessionValid());
        }

        /// <summary>The handler gets (null, the message) when posted, else (the error, null).</summary>
        private static void Answer(string message, Action<string, object> completionHandler)
        {
            if (FacebookAndroid.isSessionValid())
                completionHandler?.Invoke(null, message);
            else
                completionHandler?.Invoke("no session open", null);
        }
    }

    public static class FacebookAndroid
    {
        private static bool sessionValid;

        public static bool isSessionValid() { return sessionValid; }

        public static void init(bool value) { }

        public static void setSessionLoginBehavior(int behavior) { }

        public static void loginWithReadPermissions(string[] permissions)
        {
            sessionValid = true;
            // The opened event fires inside this call, before it returns. The real plugin opens a
            // session only after the user finishes the login flow.
            FacebookManager.OpenSession();
        }

        public static void logout() { sessionValid = false; }

        public static void showDialog(string dialogType, Dictionary<string, string> parameters)
        {
            Debug.Log("[facebook] dialog " + dialogType);
        }

        public static void showFacebookShareDialog(Dictionary<string, object> parameters)
        {
            Debug.Log("[facebook] share dialog");
        }
    }

    public static class FlurryAnalytics
    {
        public static void startSession(string apiKey, bool option)
        {
            Debug.Log("[flurry] session started (key \"" + apiKey + "\")");
        }

        public static void logEvent(string eventName)
        {
            Debug.Log("[flurry] event " + eventName);
        }

        public static void logEvent(string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log("[flurry] event " + eventName + ": " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
        }
    }

    public static class FacebookManager
    {
        public static event Action sessionOpenedEvent;

        internal static void OpenSession() { sessionOpenedEvent?.Invoke(); }
    }

    public static class TwitterAndroid
    {
        private static bool loggedIn;

        public static void init(string consumerKey, string consumerSecret) { }

        public static bool isLoggedIn() { return loggedIn; }

        public static void showLoginDialog()
        {
            loggedIn = true;
            TwitterManager.LogIn(Environment.UserName);
        }

        public static void postStatusUpdate(string status)
        {
            TwitterManager.AnswerPost(loggedIn, status);
        }

        /// <summary>Answers with the request's parameters.</summary>
        public static void performRequest(string methodType, string path, Dictionary<string, string> parameters)
        {
            // The method type and path are ignored here. The success event carries the request's
            // own parameters dictionary, not a Twitter API response as with the real plugin.
            TwitterManager.AnswerRequest(loggedIn, parameters);
        }
    }

    public static class TwitterManager
    {
        public static event Action<string> loginSucceededEvent;
        public static event Action<object> postSucceededEvent;
        public static event Action<string> postFailedEvent;
        public static event Action<object> requestSucceededEvent;
        public static event Action<string> requestFailedEvent;

        internal static void LogIn(string userName) { loginSucceededEvent?.Invoke(userName); }

        internal static void AnswerPost(bool loggedIn, object post)
        {
            if (loggedIn)
                postSucceededEvent?.Invoke(post);
            else
                postFailedEvent?.Invoke("not logged in");
        }

        internal static void AnswerRequest(bool loggedIn, object response)
        {
            if (loggedIn)
                requestSucceededEvent?.Invoke(response);
            else
                requestFailedEvent?.Invoke("not logged in");
        }
    }

    public static class Utils
    {
        /// <summary>Logs the object; a dictionary as its entries, one line each.</summary>
        public static void logObject(object obj)
        {
            var dictionary = obj as IDictionary;
            if (dictionary == null)
            {
                Debug.Log(obj);
                return;
            }
            foreach (DictionaryEntry entry in dictionary)
                Debug.Log(entry.Key + ": " + entry.Value);
        }
    }
}
