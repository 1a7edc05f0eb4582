/*
 * Narrows the type check for StableGoal by matching the progress "trigger" string against the
 * goal's Trigger.
 */
#region Using Directives

using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;

#endregion

namespace HorseHotel.GameLogic.Quests.Goals
{
    public class StableGoalController : Controller.AbstractQuestGoalController<QuestGoalRecord, StableGoal>
    {
        public StableGoalController(QuestRecord questRecord, StableGoal questGoal, QuestGoalRecord questGoalRecord)
            : base(questRecord, questGoal, questGoalRecord)
        {
        }

        public override bool CheckProgressEvent(QuestProgress progress)
        {
            bool checkResult = base.CheckProgressEvent(progress);

            if (checkResult)
            {
                string trigger;
                // && binds before ||, so an equal trigger or a null or empty goal Trigger passes.
                // With goal Trigger "x", a progress without a trigger fails.
                checkResult &= progress.TryGetValue("trigger", out trigger) && trigger.Equals(this.questGoal.Trigger) || string.IsNullOrEmpty(this.questGoal.Trigger);
            }

            return checkResult;
        }
    }
}
