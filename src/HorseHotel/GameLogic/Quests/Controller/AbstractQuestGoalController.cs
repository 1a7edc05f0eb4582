/*
 * Base for quest goal controllers. It keeps the quest record, the goal asset and the goal's
 * progress record that a goal's CreateController passes in, and it decides by type whether a
 * QuestProgress concerns this goal. Subclasses call this check first and test their own progress
 * parameters only when it passes.
 */
#region Using Directives

using HorseHotel.Events;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;
using elbeRo;
using elbeRo.EventSystems;

#endregion

namespace  HorseHotel.GameLogic.Quests.Controller
{
    public abstract class AbstractQuestGoalController<TGoalRecord, TGoal> : IQuestGoalController
        where TGoalRecord : QuestGoalRecord
        where TGoal : AbstractQuestGoal
    {
        protected QuestRecord questRecord;
        protected TGoalRecord questGoalRecord;
        protected TGoal questGoal;

        public AbstractQuestGoalController(QuestRecord questRecord, TGoal questGoal, TGoalRecord questGoalRecord)
        {
            this.questRecord = questRecord;
            this.questGoalRecord = questGoalRecord;
            this.questGoal = questGoal;
        }

        public QuestGoalRecord Record
        {
            get
            {
                return this.questGoalRecord;
            }
        }

        /// <summary>
        /// Matches when progress.GoalType is the goal's own type or one of its base types. A
        /// progress created for MissionGoal therefore matches a MissionGoal, while one created for
        /// CollectibleGoal does not.
        /// </summary>
        public virtual bool CheckProgressEvent(QuestProgress progress)
        {
            return progress.GoalType.IsAssignableFrom(this.questGoal.GetType());
        }
    }
}
