/*
 * Game-side achievement manager: it serves the database's achievements, signs in at start when
 * allowed, and turns stored progress into reports. TrackAchievement adds to the counter shared by
 * an event's achievements and then reports each of them. CheckAllAchievements reports every
 * still-locked achievement from its current percentage. The result of each sign-in attempt is
 * stored and decides whether the next start signs in again.
 */
using UnityEngine;
using elbeRo.Database;
using elbeRo.Singleton;
using elbeRo.Debugging;
using elbeRo.Platform.Social.Achievements;

namespace HorseHotel.Platform.Social.Achievements
{
using GameLogic.Player;
using elbeRo.Platform;
using System;

[AddComponentMenu("HorseHotel/Platform/Social/Achievements/AchievementsManager")]
public class AchievementsManager : AbstractAchievementsManager<AchievementsManager>
{
    #region Constructor
    public AchievementsManager()
    {
        
    }
    #endregion

    #region Overrides
    public override IAchievement[] Achievements
    {
        // Builds a new array from the database on each read.
        get { return AchievementDatabase.GetAchievements(); }
    }
    #endregion
    
    #region MonoBehaviour
    protected override void OnAwake()
    {
        base.OnAwake();
        OnAuthenticationFailed += HandleOnAuthenticationFailedEvent;
        OnAuthenticated += HandleOnAuthenticatedEvent;
    }

    protected override void OnStart()
    {
        bool loginAutomatically = LoginOnAwake;                // Default will be the login on awake bool attribute
        // The stored choice wins; the inspector's LoginOnAwake applies only before any sign-in
        // result has been saved.
        loginAutomatically = PlayerPrefsManager.GetBool("GooglePlay.LogInAutomatically", LoginOnAwake);    // Will write over with what is stored!
        
        if(loginAutomatically)
        {
            // The callback runs whether or not sign-in succeeded. It calls
            // CheckPendingAchievements and then re-checks all achievements with notifications off.
            this.Initialize((bool success) =>
            {
                CheckPendingAchievements();
                CheckAllAchievements(false);
            });
        }
    }
    #endregion

    #region Events
    private void HandleOnAuthenticationFailedEvent()
    {
        AuthenticationComplete(false);
    }

    private void HandleOnAuthenticatedEvent()
    {
        AuthenticationComplete(true);
    }

    private void AuthenticationComplete(bool authenticated)
    {
        // A failed sign-in turns automatic sign-in off for later starts, and a success turns it
        // back on.
        PlayerPrefsManager.SetBool("GooglePlay.LogInAutomatically", authenticated);

        Debug.Log("GPG authentication: " + (!authenticated ? "failed" : "success"));
    }
    #endregion

    #region Methods
    public override void CheckAllAchievements(bool notify = true)
    {
        AchievementDatabase.ForEachAchievement((AchievementSettings achievement) =>
        {
            CheckAchievement(achievement, notify);
        });

        if (LocalPlayer.Instance.Record)
        {
        }
    }



    private static void CheckAchievement(AchievementSettings achievement, bool notify)
    {
        float percentage = achievement.PercentageCompleted;

        // If achievement are not unlocked yet then check if the progress has reached the end goal for unlock
        if (!AchievementsManager.Instance.HasUnlockedAchievement(achievement.AchievementsId))
        {
            Debug.Log(string.Format("Check Progress: {0} - {1}% ({2} / {3})",
                achievement.AchievementsId, percentage, achievement.Progress, achievement.TargetValue));

            AchievementsManager.Instance.ReportAchievement(achievement.AchievementsId, percentage, notify);
        }
    }
    
    /// <summary>
    /// Adds progress once to the stored value that the achievements bound to this event name share,
    /// and reports each one.
    /// </summary>
    public static void TrackAchievement(string eventName, float progress, bool notify = true)
    {
        bool tracked = false;
        AchievementDatabase.ForEachAchievement((AchievementSettings achievement) =>
        {
            if (achievement.EventName == eventName)
            {
                // The shared counter must grow only once per call; without this flag, an event
                // with three achievements would add the progress three times. For example, counter
                // 8 plus progress 2 gives 10, and targets 5, 10 and 20 then report 100%, 100% and
                // 50%.
                if (!tracked)
                {
                    achievement.Progress += progress;
                    tracked = true;
                }
                CheckAchievement(achievement, notify);
            }
        });
    }
    #endregion
}

}
