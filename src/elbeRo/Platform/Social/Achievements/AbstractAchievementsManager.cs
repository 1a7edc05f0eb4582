using System;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Singleton;
using GameServices;
using UnityEngine;

namespace elbeRo.Platform.Social.Achievements
{
    /// <summary>
    /// Base of the game's achievements manager: signs in to game services and reports the
    /// achievements' progress there. Reports made while signed out are kept pending and sent by
    /// CheckPendingAchievements.
    /// </summary>
    public abstract class AbstractAchievementsManager<T> : MonoBehaviourSingleton<T> where T : AbstractAchievementsManager<T>
    {
        public static event Action OnAuthenticated;
        public static event Action OnAuthenticationFailed;

        [SerializeField]
        private bool loginOnAwake;

        /// <summary>
        /// Sign in when the manager starts.
        /// </summary>
        public bool LoginOnAwake
        {
            get { return loginOnAwake; }
        }

        public bool IsAuthenticated
        {
            get { return GameServicesStandIn.IsSignedIn; }
        }

        public abstract IAchievement[] Achievements { get; }

        /// <summary>
        /// Signs in to game services, raises OnAuthenticated or OnAuthenticationFailed, then
        /// calls onComplete with the outcome.
        /// </summary>
        public void Initialize(Action<bool> onComplete)
        {
            GameServicesStandIn.SignIn((bool success) =>
            {
                if (success)
                {
                    if (OnAuthenticated != null)
                    {
                        OnAuthenticated();
                    }
                }
                else if (OnAuthenticationFailed != null)
                {
                    OnAuthenticationFailed();
                }

                if (onComplete != null)
                {
                    onComplete(success);
                }
            });
        }

        /// <summary>
        /// Sends the reports that were pending, without notifications.
        /// </summary>
        public void CheckPendingAchievements()
        {
            if (!IsAuthenticated)
            {
                return;
            }

            IAchievement[] achievements = Achievements;
            for (int i = 0; i < achievements.Length; i++)
            {
                IAchievement achievement = achievements[i];
                if (achievement != null && achievement.IsReportPending)
                {
                    ReportAchievement(achievement.AchievementsId, achievement.PercentageCompleted, false);
                }
            }
        }

        /// <summary>
        /// Reports the current progress of every achievement not unlocked yet.
        /// </summary>
        public abstract void CheckAllAchievements(bool notify = true);

        /// <summary>
        /// True when game services hold 100 percent for the achievement with this id.
        /// </summary>
        public bool HasUnlockedAchievement(string id)
        {
            IAchievement achievement = FindAchievement(id);
            return achievement != null && GameServicesStandIn.IsUnlocked(achievement.AchievementsReportId);
        }

        /// <summary>
        /// Reports percent (0..100) for the achievement with this id under its report id, and
        /// sends an AchievementEvent (Completed at 100 percent; ShouldDisplayNotification =
        /// notify). While signed out, or when the report fails, the report stays pending.
        /// </summary>
        public void ReportAchievement(string id, float percent, bool notify)
        {
            IAchievement achievement = FindAchievement(id);
            if (achievement == null)
            {
                Debug.LogWarning("Achievements: unknown achievement " + id);
                return;
            }

            if (!IsAuthenticated)
            {
                achievement.IsReportPending = true;
                return;
            }

            GameServicesStandIn.ReportProgress(achievement.AchievementsReportId, percent, (bool success) =>
            {
                achievement.IsReportPending = !success;

                if (success)
                {
                    EventSystem.Instance.SendEvent<AchievementEvent>(e =>
                    {
                        e.AchievementId = id;
                        e.Completed = percent >= 100f;
                        e.ShouldDisplayNotification = notify;
                    });
                }
            });
        }

        private IAchievement FindAchievement(string id)
        {
            IAchievement[] achievements = Achievements;
            for (int i = 0; i < achievements.Length; i++)
            {
                if (achievements[i] != null && achievements[i].AchievementsId == id)
                {
                    return achievements[i];
                }
            }

            return null;
        }
    }
}
