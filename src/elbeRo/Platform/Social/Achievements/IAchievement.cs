namespace elbeRo.Platform.Social.Achievements
{
    /// <summary>
    /// An achievement tracked by the game and reported to game services.
    /// </summary>
    public interface IAchievement
    {
        /// <summary>The game's own id.</summary>
        string AchievementsId { get; }

        /// <summary>The id game services know the achievement by.</summary>
        string AchievementsReportId { get; }

        /// <summary>0..100.</summary>
        float PercentageCompleted { get; }

        /// <summary>Set while a report could not be delivered.</summary>
        bool IsReportPending { get; set; }
    }
}
