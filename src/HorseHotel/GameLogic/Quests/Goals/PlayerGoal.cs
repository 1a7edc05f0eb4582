/*
 * Quest goal for player actions chosen from TriggerType. QuestRecord turns it into a saved
 * progress record and a PlayerGoalController. Reports that the controller accepts raise the
 * record's progress.
 */
#region Using Directives

using HorseHotel.GameLogic.Quests.Controller;
using HorseHotel.GameLogic.Quests.Records;
using UnityEngine;

#endregion

namespace HorseHotel.GameLogic.Quests.Goals
{
    /// <summary>
    /// Goal for things the player does, such as the daily spin.
    /// </summary>
    [AddComponentMenu("Player")]
    public sealed class PlayerGoal : AbstractQuestGoal
    {
        public enum TriggerType
        {
            DailySpin
        }

        /// <summary>
        /// An unset field holds the enum's zero value, DailySpin, which is also its only member.
        /// </summary>
        [SerializeField] TriggerType trigger;

        public TriggerType Trigger
        {
            get
            {
                return this.trigger;
            }
        }

        public override IQuestGoalController CreateController(QuestRecord questRecord, QuestGoalRecord record)
        {
            return new PlayerGoalController(questRecord, this, record);
        }

        /// <summary>
        /// Cycles is ignored here, as in the other goals; the record takes only the goal's Id and
        /// Value.
        /// </summary>
        public override QuestGoalRecord CreateRecord(QuestRecord questRecord, int cycles = 0)
        {
            return new QuestGoalRecord(questRecord, this);
        }
    }
}
