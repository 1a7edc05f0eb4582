/*
 * Narrows the type check for TreatGoal to one item: the progress "record" value, read as an
 * ItemRecord, must use the goal's Item settings.
 */
#region Using Directives

using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;

#endregion

namespace HorseHotel.GameLogic.Quests.Goals
{
    public class TreatGoalController : Controller.AbstractQuestGoalController<QuestGoalRecord, TreatGoal>
    {
        public TreatGoalController(QuestRecord questRecord, TreatGoal questGoal, QuestGoalRecord questGoalRecord)
            : base(questRecord, questGoal, questGoalRecord)
        {
        }

        public override bool CheckProgressEvent(QuestProgress progress)
        {
            bool checkResult = base.CheckProgressEvent(progress);

            if (checkResult)
            {
                ItemRecord itemRecord;
                progress.TryGetValue("record", out itemRecord);

                // A missing record or one that converts to false fails. Otherwise the record's
                // ItemSettings must be the same as the goal's Item under ==, so a treat with other
                // settings does not count.
                checkResult &= itemRecord && this.questGoal.Item == itemRecord.ItemSettings;
            }

            return checkResult;
        }
    }
}
