/*
 * Hooks into the application's log stream only while at least one listener is subscribed, and
 * forwards each message, stack trace and log type to those listeners.
 */
using System;
using UnityEngine;

namespace elbeRo.Debugging.Logging
{
    /// <summary>
    /// Passes every log message of the application (Application.logMessageReceived) to
    /// OnLogCallback.
    /// </summary>
    public static class LogCallback
    {
        private static Action<string, string, LogType> onLogCallback;

        public static event Action<string, string, LogType> OnLogCallback
        {
            add
            {
                // The engine hook is added only for the first subscriber, so it is attached at
                // most once.
                if (onLogCallback == null)
                {
                    Application.logMessageReceived += HandleLogMessage;
                }
                onLogCallback += value;
            }
            remove
            {
                onLogCallback -= value;
                // Once the last subscriber is gone, the hook is removed so that no log message is
                // handled with nobody listening.
                if (onLogCallback == null)
                {
                    Application.logMessageReceived -= HandleLogMessage;
                }
            }
        }

        private static void HandleLogMessage(string message, string stackTrace, LogType type)
        {
            if (onLogCallback != null)
            {
                onLogCallback(message, stackTrace, type);
            }
        }
    }
}
