/*
 * Quest goal keyed by a mission trigger string. QuestRecord builds this goal's progress record
 * through CreateRecord and its MissionGoalController through CreateController. QuestManager
 * advances the record only when that controller accepts a report.
 */
#region Using Directives

using HorseHotel.GameLogic.Quests.Controller;
using HorseHotel.GameLogic.Quests.Records;
using UnityEngine;

#endregion

namespace HorseHotel.GameLogic.Quests.Goals
{
    /// <summary>
    /// Goal for missions: "accept", "finish" or "deny" (empty: any).
    /// </summary>
    [AddComponentMenu("Mission")]
    public sealed class MissionGoal : AbstractQuestGoal
    {
        /// <summary>
        /// This class only exposes the value through Trigger and never compares it itself.
        /// </summary>
        [SerializeField] string trigger;

        public string Trigger
        {
            get
            {
                return this.trigger;
            }
        }

        public override IQuestGoalController CreateController(QuestRecord questRecord, QuestGoalRecord record)
        {
            return new MissionGoalController(questRecord, this, record);
        }

        public override QuestGoalRecord CreateRecord(QuestRecord questRecord, int cycles = 0)
        {
            return new QuestGoalRecord(questRecord, this);
        }
    }
}
