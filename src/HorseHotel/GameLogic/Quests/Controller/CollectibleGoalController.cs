/*
 * Narrows the type check for collectible goals to the items a goal lists. It reads the "record"
 * parameter as a CollectibleRecord and compares the collected item's settings against the goal's
 * Items list.
 */
#region Using Directives

using HorseHotel.Events;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;
using HorseHotel.GameLogic.World;
using elbeRo;
using elbeRo.EventSystems;

#endregion

namespace HorseHotel.GameLogic.Quests.Controller
{
    public class CollectibleGoalController : AbstractQuestGoalController<QuestGoalRecord, CollectibleGoal>
    {
        public CollectibleGoalController(QuestRecord questRecord, CollectibleGoal questGoal, QuestGoalRecord questGoalRecord)
            : base(questRecord, questGoal, questGoalRecord)
        {
        }

        public override bool CheckProgressEvent(QuestProgress progress)
        {
            bool checkResult = base.CheckProgressEvent(progress);

            if (checkResult)
            {
                CollectibleRecord collectibleRecord;
                progress.TryGetValue("record", out collectibleRecord);

                // An empty Items list accepts any collectible, even a progress with no "record"
                // value. Otherwise the record must convert to true and its item's settings must be
                // in the list: with Items holding A, collecting an item of settings B gives false.
                checkResult &= this.questGoal.Items.Count == 0 || (collectibleRecord && this.questGoal.Items.Contains(collectibleRecord.ItemRecord.ItemSettings));
            }

            return checkResult;
        }
    }
}
