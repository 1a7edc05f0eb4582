/*
 * Narrows the type check for PlayerGoal by comparing the progress "trigger" value, read as a
 * PlayerGoal.TriggerType, with the goal's Trigger.
 */
#region Using Directives

using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;

#endregion

namespace HorseHotel.GameLogic.Quests.Controller
{
    public class PlayerGoalController : AbstractQuestGoalController<QuestGoalRecord, PlayerGoal>
    {
        public PlayerGoalController(QuestRecord questRecord, PlayerGoal questGoal, QuestGoalRecord questGoalRecord)
            : base(questRecord, questGoal, questGoalRecord)
        {
        }

        public override bool CheckProgressEvent(QuestProgress progress)
        {
            bool checkResult = base.CheckProgressEvent(progress);

            if (checkResult)
            {
                PlayerGoal.TriggerType triggerType;
                progress.TryGetValue("trigger", out triggerType);

                // The success of TryGetValue is not checked, so the result depends only on whether
                // the value left in triggerType equals the goal's Trigger.
                checkResult &= triggerType == this.questGoal.Trigger;
            }

            return checkResult;
        }
    }
}
