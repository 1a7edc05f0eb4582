using HorseHotel.Events.Quests;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Quests.Controller;
using HorseHotel.GameLogic.Quests.Records;
using elbeRo.EventSystems;

namespace HorseHotel.GameLogic.Quests
{
    /// <summary>
    /// Routes progress reports to the goal controllers of the current player's quests.
    /// </summary>
    public static class QuestManager
    {
        private static IPlayer currentPlayer;

        public static void Initialize(IPlayer player)
        {
            currentPlayer = player;
        }

        public static void Shutdown()
        {
            currentPlayer = null;
        }

        /// <summary>
        /// Each goal whose controller accepts the report advances by the report's value, up to the
        /// goal's value. A changed quest sends QuestChangedEvent; one that is now succeeded also
        /// sends QuestSucceeded and tells the player. Reports without a player are dropped.
        /// </summary>
        public static void ReportQuestProgress(QuestProgress progress)
        {
            if (currentPlayer == null || !currentPlayer.Record)
            {
                return;
            }

            QuestRecord[] quests = currentPlayer.Record.Quests.ToArray();
            for (int i = 0; i < quests.Length; ++i)
            {
                QuestRecord quest = quests[i];
                if (quest.GetIsSucceeded())
                {
                    continue;
                }

                bool changed = false;
                IQuestGoalController[] controllers = quest.GetControllers();
                for (int j = 0; j < controllers.Length; ++j)
                {
                    QuestGoalRecord goalRecord = controllers[j].Record;
                    if (goalRecord.Progress < goalRecord.Value && controllers[j].CheckProgressEvent(progress))
                    {
                        goalRecord.Progress = System.Math.Min(goalRecord.Progress + progress.Value, goalRecord.Value);
                        changed = true;
                    }
                }

                if (changed)
                {
                    EventSystem.Instance.SendEvent<QuestChangedEvent>(e => e.Quest = quest);

                    if (quest.GetIsSucceeded())
                    {
                        EventSystem.Instance.SendEvent<QuestSucceeded>();

                        AbstractPlayer player = currentPlayer as AbstractPlayer;
                        if (player != null)
                        {
                            player.OnQuestSucceeded(quest);
                        }
                    }
                }
            }
        }
    }
}
