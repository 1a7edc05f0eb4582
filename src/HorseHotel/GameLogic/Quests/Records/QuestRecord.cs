using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using HorseHotel.GameLogic.Quests.Controller;
using HorseHotel.GameLogic.Quests.Goals;
using elbeRo.Database;
using elbeRo.Localization;
using elbeRo.Serialization;
using UnityEngine;

namespace HorseHotel.GameLogic.Quests.Records
{
    /// <summary>
    /// Saved state of an active quest: its settings, one goal record per goal of the settings (in
    /// the same order), the cycle it was started in and whether the quests dialog showed it.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class QuestRecord : SerializedUnique
    {
        [SerializeField, DataMember] private AssetRef<QuestSettings> questSettings;
        [SerializeField, DataMember] private int cycles;
        [SerializeField, DataMember] private bool visited;
        [SerializeField, DataMember] private List<QuestGoalRecord> goalRecords = new List<QuestGoalRecord>();

        [NonSerialized, IgnoreDataMember] private IQuestGoalController[] controllers;

        public QuestRecord(QuestSettings settings, int cycles)
        {
            this.questSettings = settings;
            this.cycles = cycles;

            List<AbstractQuestGoal> goals = settings.Goals;
            for (int i = 0; i < goals.Count; ++i)
            {
                goalRecords.Add(goals[i].CreateRecord(this, cycles));
            }
        }

        [IgnoreDataMember]
        public QuestSettings Settings
        {
            get { return questSettings; }
        }

        [IgnoreDataMember]
        public bool Visited
        {
            get { return visited; }
            set { visited = value; }
        }

        public bool TryGetGoalRecord(AbstractQuestGoal goal, out QuestGoalRecord goalRecord)
        {
            int index = Settings.Goals.IndexOf(goal);
            goalRecord = index >= 0 && index < goalRecords.Count ? goalRecords[index] : null;

            return goalRecord != null;
        }

        /// <summary>
        /// Succeeded when every goal has reached its value.
        /// </summary>
        public bool GetIsSucceeded()
        {
            for (int i = 0; i < goalRecords.Count; ++i)
            {
                if (goalRecords[i].Progress < goalRecords[i].Value)
                {
                    return false;
                }
            }

            return goalRecords.Count > 0;
        }

        public string GetLocalizedDescription()
        {
            return Localizer.Get(Settings.Description);
        }

        /// <summary>
        /// The goal controllers, built by the goals on first use (and again after loading).
        /// </summary>
        public IQuestGoalController[] GetControllers()
        {
            if (controllers == null)
            {
                List<AbstractQuestGoal> goals = Settings.Goals;
                int count = Mathf.Min(goals.Count, goalRecords.Count);

                controllers = new IQuestGoalController[count];
                for (int i = 0; i < count; ++i)
                {
                    controllers[i] = goals[i].CreateController(this, goalRecords[i]);
                }
            }

            return controllers;
        }
    }
}
