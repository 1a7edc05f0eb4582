#region Using Directives

using HorseHotel.GameLogic.Quests.Records;

#endregion

namespace HorseHotel.GameLogic.Quests.Controller
{
    /// <summary>
    /// Checks progress reports against one goal of a quest.
    /// </summary>
    public interface IQuestGoalController
    {
        QuestGoalRecord Record { get; }

        bool CheckProgressEvent(QuestProgress progress);
    }
}
