/*
 * Asset describing one achievement and implementing the shared achievement interface. Its id is
 * the asset name, and it reports with the game services id; the other platform ids have no
 * accessor here. Progress and the pending-report flag live in player prefs keyed by event name
 * rather than by asset. Every achievement with the same event name therefore shares one counter
 * and one flag, so several tiers of one goal read the same value.
 */
using UnityEngine;
using elbeRo.Database;
using elbeRo.UI;
using elbeRo.Attributes;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.UI.UGUI;
using elbeRo.Platform;
using elbeRo.Platform.Social.Achievements;

namespace HorseHotel.Platform.Social.Achievements
{
public sealed class AchievementSettings : IdAsset, IAchievement
{
    #region Properties

    [SerializeField, Header("Ids")]
    private string gameCenterId;

    [SerializeField]
    private string gameCircleId;

    [SerializeField]
    private string gameServicesId;

    [SerializeField]
    private string gameServicesIdFull;

    [SerializeField]
    private string debugGameServicesId;

    [SerializeField, Header("Visuals"), Preview(typeof(Sprite))]
    private Sprite image;

    [SerializeField, VerifyLocalizationAvailable, LocalizedString, HideInInspector]
    private string title;

    [SerializeField, VerifyLocalizationAvailable, LocalizedString, HideInInspector]
    private string description;

    public string Title
    {
        get { return this.title; }
    }

    public string Description
    {
        get { return this.description; }
    }

    public Sprite Image
    {
        get { return this.image; }
    }

    #endregion
    
    #region IAchievements implementation
    public string AchievementsId
    {
        get { return this.name; }
    }

    public string AchievementsReportId
    {
        get { return this.gameServicesId; }
    }

    public string EventName
    {
        get { return this.eventName; }
    }

    public float TargetValue
    {
        get { return this.targetValue; }
    }

    [SerializeField, VerifyNotNullOrEmpty]
    private string eventName;

    [SerializeField]
    private float targetValue;

    public float Progress
    {
        // Reads 0 when nothing has been stored for the event yet.
        get { return PlayerPrefsManager.GetFloat("Achievements.Progress." + this.EventName, 0f); }
        // Progress stays at 0 or above. It is not capped at this target, which other achievements of
        // the event may exceed; PercentageCompleted stops at 100.
        set { PlayerPrefsManager.SetFloat("Achievements.Progress." + this.EventName, Mathf.Max(value, 0)); }
    }

    public float PercentageCompleted
    {
        get
        {
            // A target of 0 or less reports 0 percent instead of dividing by it. For example,
            // progress 15 against target 10 gives 150%, clamped to 100, while progress 4 gives 40.
            if(this.TargetValue > 0)
            {
                return Mathf.Clamp01(this.Progress / this.TargetValue) * 100;
            }

            return 0f;
        }
    }

    public bool IsReportPending
    {
        get { return PlayerPrefsManager.GetBool("Achievements.ReportPending." + this.EventName, false); }
        set { PlayerPrefsManager.SetBool("Achievements.ReportPending." + this.EventName, value); }
    }

    /// <summary>
    /// Clears the shared counter and flag, so it also resets every other achievement on the same
    /// event.
    /// </summary>
    public void Reset()
    {
        this.Progress = 0f;
        this.IsReportPending = false;
    }

    #endregion
}

}
