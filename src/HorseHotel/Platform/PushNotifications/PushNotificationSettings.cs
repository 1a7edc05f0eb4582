/*
 * Data asset for one push notification. It holds a localized title and message, a delay stored as
 * float seconds and exposed as a TimeSpan, and a repeat flag. All of these are read-only at
 * runtime through properties.
 */
namespace HorseHotel.Platform.PushNotifications
{
    using System;
    using elbeRo.Attributes;
    using elbeRo.Database;
    using elbeRo.AssetVerifier.Attributes;
    using UnityEngine;

    public sealed class PushNotificationSettings : IdAsset
    {
        [SerializeField, LocalizedString, HideInInspector]
        private string title;

        public string Title
        {
            get { return this.title; }
        }

        [SerializeField, LocalizedString, HideInInspector]
        private string message;

        public string Message
        {
            get { return this.message; }
        }

        [SerializeField, TimeSpan]
        private float time;

        public TimeSpan TimeSpan
        {
            // The stored float counts seconds; for example, 3600 gives a TimeSpan of one hour.
            get { return TimeSpan.FromSeconds(this.time); }
        }

        [SerializeField]
        private bool repeating;

        public bool Repeating
        {
            get { return this.repeating; }
        }
    }
}
