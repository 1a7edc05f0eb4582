/*
 * Serializable progress of one quest goal. It stores the goal's Id, its target Value and the
 * current Progress. QuestManager raises Progress until it reaches Value, and QuestRecord counts a
 * quest as succeeded once every record gets there.
 */
using System;
using System.Runtime.Serialization;
using HorseHotel.GameLogic.Quests.Goals;
using UnityEngine;

namespace HorseHotel.GameLogic.Quests.Records
{
    /// <summary>
    /// Saved progress of one quest goal towards its value.
    /// </summary>
    [Serializable]
    [DataContract]
    public class QuestGoalRecord
    {
        [SerializeField, DataMember] private string goalId;
        [SerializeField, DataMember] private int value;
        [SerializeField, DataMember] private int progress;

        public QuestGoalRecord(QuestRecord questRecord, AbstractQuestGoal goal)
        {
            goalId = goal.Id;
            // Copied once at creation, so saved records keep their target even if the goal asset
            // changes.
            value = goal.Value;
        }

        [IgnoreDataMember]
        public int Progress
        {
            get { return progress; }
            // No clamping here; ReportQuestProgress caps progress at Value itself.
            set { progress = value; }
        }

        [IgnoreDataMember]
        public int Value
        {
            get { return value; }
        }
    }
}
