/*
 * Narrows the type check for ParcelGoal by matching the progress "trigger" string against the
 * goal's Trigger.
 */
#region Using Directives

using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;

#endregion

namespace HorseHotel.GameLogic.Quests.Controller
{
    public class PaddockElementGoalController : AbstractQuestGoalController<QuestGoalRecord, ParcelGoal>
    {
        public PaddockElementGoalController(QuestRecord questRecord, ParcelGoal questGoal, QuestGoalRecord questGoalRecord)
            : base(questRecord, questGoal, questGoalRecord)
        {
        }

        public override bool CheckProgressEvent(QuestProgress progress)
        {
            bool checkResult = base.CheckProgressEvent(progress);

            if (checkResult)
            {
                string trigger;
                // True when the triggers are equal or the goal's Trigger is null or empty, so an
                // empty goal Trigger accepts any parcel progress, including one that has no
                // trigger value.
                checkResult &= progress.TryGetValue("trigger", out trigger) && trigger.Equals(this.questGoal.Trigger) || string.IsNullOrEmpty(this.questGoal.Trigger);
            }

            return checkResult;
        }
    }
}
