/*
 * Designer asset that holds a quest's localized description key, its goals, and its credit and
 * item rewards. QuestRecord reads Goals to make one progress record per goal, then builds
 * controllers by matching goals to records by position. GetLocalizedDescription passes Description
 * to the localizer.
 */
using System.Collections.Generic;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Quests.Goals;
using elbeRo.Attributes;
using elbeRo.Database;
using UnityEngine;

namespace HorseHotel.GameLogic.Quests
{
    /// <summary>
    /// Designer asset of a quest: its description, its goal (a sub-asset) and its reward.
    /// </summary>
    public sealed class QuestSettings : IdAsset
    {
        [SerializeField]
        [LocalizedString]
        private string description;

        /// <summary>
        /// Saved goal records are paired with this list by index in QuestRecord, so the order and
        /// count must stay stable once records exist.
        /// </summary>
        [SerializeField]
        private List<AbstractQuestGoal> goals = new List<AbstractQuestGoal>();

        [SerializeField]
        private int rewardCredits;

        [SerializeField]
        private List<ItemSettings> rewardItems = new List<ItemSettings>();

        public string Description
        {
            get { return description; }
        }

        public List<AbstractQuestGoal> Goals
        {
            get { return goals; }
        }

        public int RewardCredits
        {
            get { return rewardCredits; }
        }

        public List<ItemSettings> RewardItems
        {
            get { return rewardItems; }
        }

        /// <summary>
        /// Returns the first goal of the type, or null.
        /// </summary>
        public T GetGoal<T>() where T : AbstractQuestGoal
        {
            for (int i = 0; i < goals.Count; ++i)
            {
                // The as cast yields null for goals of other types and for empty slots, so both
                // are skipped.
                T goal = goals[i] as T;
                if (goal != null)
                {
                    return goal;
                }
            }

            // Reached when the list is empty or holds no goal of type T.
            return null;
        }
    }
}
