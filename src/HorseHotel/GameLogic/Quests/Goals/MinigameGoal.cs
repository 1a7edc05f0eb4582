/*
 * Quest goal that names a minigame for a quest. QuestRecord's constructor calls CreateRecord to
 * make this goal's saved progress record. GetControllers later calls CreateController to pair that
 * record with a MinigameGoalController, which judges incoming progress reports.
 */
#region Using Directives

using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Quests.Controller;
using HorseHotel.GameLogic.Quests.Records;
using UnityEngine;

#endregion

namespace HorseHotel.GameLogic.Quests.Goals
{
    /// <summary>
    /// Goal for finished minigames: the minigame (null: any).
    /// </summary>
    [AddComponentMenu("Minigame")]
    public sealed class MinigameGoal : AbstractQuestGoal
    {
        [SerializeField] MinigameSettings minigame;

        public MinigameSettings Minigame
        {
            get
            {
                return this.minigame;
            }
        }

        public override IQuestGoalController CreateController(QuestRecord questRecord, QuestGoalRecord record)
        {
            return new MinigameGoalController(questRecord, this, record);
        }

        /// <summary>
        /// The cycles argument is ignored. The record copies only this goal's Id and Value, and its
        /// progress starts at zero.
        /// </summary>
        public override QuestGoalRecord CreateRecord(QuestRecord questRecord, int cycles = 0)
        {
            return new QuestGoalRecord(questRecord, this);
        }
    }
}
