using System;
using System.Collections.Generic;
using HorseHotel.GameLogic.Quests.Goals;

namespace HorseHotel.GameLogic.Quests
{
    /// <summary>
    /// A report of something that happened, for the goals of one type: the amount and named
    /// parameters (such as "record" and "trigger") that the goal controllers check.
    /// </summary>
    public sealed class QuestProgress
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        private QuestProgress(Type goalType, int value)
        {
            GoalType = goalType;
            Value = value;
        }

        public Type GoalType { get; private set; }

        public int Value { get; private set; }

        public static QuestProgress Create<TGoal>(int value) where TGoal : AbstractQuestGoal
        {
            return new QuestProgress(typeof(TGoal), value);
        }

        public QuestProgress AddParameter(string key, object value)
        {
            parameters[key] = value;
            return this;
        }

        /// <summary>
        /// False, with the default value, when the key is missing or holds another type.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            object parameter;
            if (parameters.TryGetValue(key, out parameter) && parameter is T)
            {
                value = (T)parameter;
                return true;
            }

            value = default(T);
            return false;
        }
    }
}
