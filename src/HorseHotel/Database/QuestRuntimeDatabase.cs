using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.Quests.Records;
using UnityEngine;

namespace HorseHotel.Database
{
    /// <summary>
    /// The player's active quests and how often each quest has been finished (its cycles).
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class QuestRuntimeDatabase : AbstractRuntimeDatabase<QuestRecord>
    {
        [SerializeField, DataMember] private Dictionary<string, int> questCycles = new Dictionary<string, int>();

        /// <summary>
        /// A quest can be added when it has settings and no active quest has the same settings.
        /// </summary>
        public bool CanAddQuest(QuestRecord questRecord)
        {
            if (!questRecord || !questRecord.Settings)
            {
                return false;
            }

            string id = questRecord.Settings.Id;
            return FindFirst(quest => quest.Settings && quest.Settings.Id == id) == null;
        }

        /// <summary>
        /// Removing an active quest counts one more cycle of its settings.
        /// </summary>
        public override bool Remove(QuestRecord questRecord)
        {
            bool result = base.Remove(questRecord);
            if (result && questRecord.Settings)
            {
                string id = questRecord.Settings.Id;
                int cycles;
                questCycles.TryGetValue(id, out cycles);
                questCycles[id] = cycles + 1;
            }

            return result;
        }

        public int GetQuestCycles(QuestSettings questSettings)
        {
            int cycles;
            questCycles.TryGetValue(questSettings.Id, out cycles);
            return cycles;
        }

        /// <summary>
        /// True while a quest has not been shown in the quests dialog yet.
        /// </summary>
        public bool HasNewQuests()
        {
            return FindFirst(quest => !quest.Visited) != null;
        }

        public bool HasSucceededQuests()
        {
            return FindFirst(quest => quest.GetIsSucceeded()) != null;
        }
    }
}
