// Stand-in for the game-services sign-in (outside code: the platform's game services, e.g. Google
// Play Games). Sign-in always succeeds; reported achievement progress is recorded so a test can
// read it.
using System;
using System.Collections.Generic;

namespace GameServices
{
    public static class GameServicesStandIn
    {
        private static readonly Dictionary<string, float> reportedProgress = new Dictionary<string, float>();

        public static bool IsSignedIn { get; private set; }

        /// <summary>
        /// Signs in; always succeeds.
        /// </summary>
        public static void SignIn(Action<bool> onComplete)
        {
            IsSignedIn = true;

            if (onComplete != null)
            {
                onComplete(true);
            }
        }

        public static void SignOut()
        {
            IsSignedIn = false;
        }

        /// <summary>
        /// Records the progress (percent, 0..100) of an achievement; the highest value reported
        /// stays, as game services keep it. Fails (false) when not signed in.
        /// </summary>
        public static void ReportProgress(string achievementId, float percent, Action<bool> onComplete)
        {
            bool success = IsSignedIn && !string.IsNullOrEmpty(achievementId);

            if (success)
            {
                float current;
                if (!reportedProgress.TryGetValue(achievementId, out current) || percent > current)
                {
                    reportedProgress[achievementId] = percent;
                }
            }

            if (onComplete != null)
            {
                onComplete(success);
            }
        }

        /// <summary>
        /// The recorded progress of an achievement in percent; 0 when nothing was reported.
        /// </summary>
        public static float GetReportedProgress(string achievementId)
        {
            float percent;
            return achievementId != null && reportedProgress.TryGetValue(achievementId, out percent) ? percent : 0f;
        }

        public static bool IsUnlocked(string achievementId)
        {
            return GetReportedProgress(achievementId) >= 100f;
        }
    }
}
