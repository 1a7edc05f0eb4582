/*
 * Goal asset that counts collected items. Its Items list restricts which item settings count, and
 * an empty list counts every collectible. The asset builds a CollectibleGoalController and a plain
 * QuestGoalRecord.
 */
#region Using Directives

using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Quests.Controller;
using HorseHotel.GameLogic.Quests.Records;
using elbeRo.AssetVerifier.Attributes;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace HorseHotel.GameLogic.Quests.Goals
{
    [AddComponentMenu("Collectible")]
    public sealed class CollectibleGoal : AbstractQuestGoal
    {
        [SerializeField, VerifyContiguous] List<ItemSettings> items;

        public List<ItemSettings> Items
        {
            get
            {
                return this.items;
            }
        }

        public override IQuestGoalController CreateController(QuestRecord questRecord, QuestGoalRecord record)
        {
            return new CollectibleGoalController(questRecord, this, record);
        }

        /// <summary>
        /// The cycles argument is ignored, so every record starts the same way regardless of how
        /// many cycles are passed.
        /// </summary>
        public override QuestGoalRecord CreateRecord(QuestRecord questRecord, int cycles = 0)
        {
            return new QuestGoalRecord(questRecord, this);
        }
    }
}
