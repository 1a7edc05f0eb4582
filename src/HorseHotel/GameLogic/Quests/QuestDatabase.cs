using System.Collections.Generic;
using HorseHotel.GameLogic.Player;
using elbeRo.Database;

namespace HorseHotel.GameLogic.Quests
{
    /// <summary>
    /// Runtime database of all quests; their order is the quest chain.
    /// </summary>
    public sealed class QuestDatabase : AbstractGenericObjectDatabase<QuestSettings>
    {
        /// <summary>
        /// Moves the local player's chain cursor (PlayerRecord.LastQuestChainIndex) to the next
        /// quest and returns it; after the last quest the chain starts over. Null without a player,
        /// a database or quests.
        /// </summary>
        public static QuestSettings GetNextQuest()
        {
            LocalPlayer player = LocalPlayer.Instance;
            AbstractGenericObjectDatabase<QuestSettings> database;
            if (player == null || !player.Record || !RuntimeDatabaseManager.TryGetDatabase(out database))
            {
                return null;
            }

            List<QuestSettings> quests = database.FindAll(quest => true);
            if (quests.Count == 0)
            {
                return null;
            }

            int index = (player.Record.LastQuestChainIndex + 1) % quests.Count;
            player.Record.LastQuestChainIndex = index;

            return quests[index];
        }
    }
}
