/*
 * Sends game analytics events to Flurry through a plugin type found by name at runtime, trying one
 * type first and then an Android one, and repeats each event to local subscribers. On Awake the
 * singleton starts a session with the key from GetKey and logs a start event. Logging reaches the
 * plugin only outside the editor and once a session is running, while OnTrackingEvent fires in
 * every case. Subclasses can override the key choice, the session steps and logging.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using elbeRo.Singleton;

namespace elbeRo.Platform.Tracking
{
	[AddComponentMenu("elbeRo/Tracking/Flurry Tracking")]
	public class FlurryTracking : MonoBehaviourSingleton<FlurryTracking>
	{
		/// <summary>
		/// Listeners get the event name and its parameters, which are null for the single-argument
		/// LogEvent.
		/// </summary>
		public delegate void TrackingEvent(string ev, Dictionary<string, string> parameters = null);
		public event TrackingEvent OnTrackingEvent;

		public string iOSKey;
		public string googleKey;
		public string amazonKey;

		/// <summary>
		/// Static, so the session state is shared by every instance and subclass, and StartSession
		/// is skipped once it is true.
		/// </summary>
		protected static bool isSessionRunning;

		private static Type GetPlatformFlurryTrackingType()
		{
			Type pluginType = Type.GetType("Prime31.FlurryAnalytics,Assembly-CSharp-firstpass");
			if(pluginType == null)
			{
				// Android
				pluginType = Type.GetType("FlurryAndroid,Assembly-CSharp-firstpass");
			}
			return pluginType;
		}

		/// <summary>
		/// The session must start before the first LogEvent, or that event would not reach the
		/// plugin.
		/// </summary>
		protected override void OnAwake()
		{
			base.OnAwake();
			StartSession();
			LogEvent("Game started");
		}

		public virtual void LogEvent(string eventName)
		{
			if(!Application.isEditor && isSessionRunning)
			{
				Type pluginType = GetPlatformFlurryTrackingType();
				if(pluginType != null)
				{
					MethodInfo m = pluginType.GetMethod("logEvent", BindingFlags.Public | BindingFlags.Static, null, new Type[]{typeof(string)}, null);
					m.Invoke(null, new object[]{eventName});
				}
				else
				{
					Debug.LogError("Flurry: No Platform specific type found in assembly.");
				}
			}
			NotifyTackingEvent(eventName);
		}

		public virtual void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			if(!Application.isEditor && isSessionRunning)
			{
				// Development builds also print the parameters as "key (value)" pairs; for
				// example, {level: 3} becomes "level (3) ".
				if(Debug.isDebugBuild)
				{
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					foreach(KeyValuePair<string, string> kvp in parameters)
					{
						sb.AppendFormat("{0} ({1}) ", kvp.Key, kvp.Value);
					}
					Debug.LogWarning("Flurry Tracking: " + eventName + ": " + sb.ToString());
				}

				Type pluginType = GetPlatformFlurryTrackingType();
				if(pluginType != null)
				{
					MethodInfo m = pluginType.GetMethod("logEvent", BindingFlags.Public | BindingFlags.Static, null, new []{typeof(string), typeof(Dictionary<string, string>)}, null);
					m.Invoke(null, new object[]{eventName, parameters});
				}
				else
				{
					Debug.LogError("Flurry: No Platform specific type found in assembly.");
				}
			}
			NotifyTackingEvent(eventName, parameters);
		}

		/// <summary>
		/// Returns googleKey; iOSKey and amazonKey are used only if a subclass overrides this.
		/// </summary>
		protected virtual string GetKey()
		{
			return googleKey;
		}

		protected virtual void StartSession()
		{
			if(!Application.isEditor && !isSessionRunning)
			{
				string key = GetKey();
				Type pluginType = GetPlatformFlurryTrackingType();
				if(pluginType != null)
				{
					// Tries a three-argument onStartSession first, then a two-argument
					// startSession. The flag is set whether or not either method was found.
					MethodInfo m = pluginType.GetMethod("onStartSession", BindingFlags.Public | BindingFlags.Static);
					if(m != null)
					{
						m.Invoke(null, new object[]{key, false, false});
					}
					else
					{
						m = pluginType.GetMethod("startSession", BindingFlags.Public | BindingFlags.Static);
						if(m != null)
						{
							m.Invoke(null, new object[]{key, false});
						}
					}
				}
				else
				{
					Debug.LogError("Flurry: No Platform specific type found in assembly.");
				}
				isSessionRunning = true;
			}
		}

		/// <summary>
		/// Only clears the flag, with no plugin call, so later LogEvent calls stop reaching the
		/// plugin.
		/// </summary>
		protected virtual void EndSession()
		{
			if(!Application.isEditor && isSessionRunning)
			{
				isSessionRunning = false;
			}
		}

		protected virtual void NotifyTackingEvent(string eventName, Dictionary<string, string> parameters = null)
		{
			if(OnTrackingEvent != null)
			{
				OnTrackingEvent(eventName, parameters);
			}
		}

	}
}
