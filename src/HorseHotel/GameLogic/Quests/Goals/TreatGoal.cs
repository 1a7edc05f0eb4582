/*
 * Quest goal naming the treat item a horse must receive. QuestRecord builds this goal's progress
 * record and pairs it with a TreatGoalController. QuestManager advances the record by each
 * accepted report's value.
 */
#region Using Directives

using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Quests.Controller;
using HorseHotel.GameLogic.Quests.Records;
using UnityEngine;

#endregion

namespace HorseHotel.GameLogic.Quests.Goals
{
    /// <summary>
    /// Goal for treats given to horses: the treat item.
    /// </summary>
    [AddComponentMenu("Treat")]
    public sealed class TreatGoal : AbstractQuestGoal
    {
        [SerializeField] ItemSettings item;

        public ItemSettings Item
        {
            get
            {
                return this.item;
            }
        }

        public override IQuestGoalController CreateController(QuestRecord questRecord, QuestGoalRecord record)
        {
            return new TreatGoalController(questRecord, this, record);
        }

        /// <summary>
        /// The record keeps its own copy of Value, so editing the goal later leaves existing
        /// records unchanged.
        /// </summary>
        public override QuestGoalRecord CreateRecord(QuestRecord questRecord, int cycles = 0)
        {
            return new QuestGoalRecord(questRecord, this);
        }
    }
}
