/*
 * Base asset for one quest goal. It stores its owning QuestSettings and a Value that defaults to
 * 1, and it acts as a factory: CreateRecord makes the goal's progress record and CreateController
 * builds the controller that matches QuestProgress against this goal.
 */
#region Using Directives

using HorseHotel.GameLogic.Quests.Controller;
using HorseHotel.GameLogic.Quests.Records;
using elbeRo;
using elbeRo.Attributes;
using elbeRo.Database;
using UnityEngine;

#endregion

namespace HorseHotel.GameLogic.Quests.Goals
{
    /// <summary>
    /// At most one component of type AbstractQuestGoal can be attached per owner, so each goal type
    /// subclass shares this single slot.
    /// </summary>
    [elbeRo.Attributes.DisallowMultipleComponent(typeof(AbstractQuestGoal))]
    public abstract class AbstractQuestGoal : IdAsset
    {
        [SerializeField, HideInInspector] QuestSettings quest;
        [SerializeField] int value = 1;

        public int Value
        {
            get
            {
                return this.value;
            }
        }

        public QuestSettings Quest
        {
            get
            {
                return this.quest;
            }
        }

        /// <summary>
        /// Hides the goal from the hierarchy view every time it is enabled, so it appears only
        /// through its quest.
        /// </summary>
        protected virtual void OnEnable()
        {
            base.hideFlags = HideFlags.HideInHierarchy;
        }

        public abstract IQuestGoalController CreateController(QuestRecord questRecord, QuestGoalRecord record);

        public abstract QuestGoalRecord CreateRecord(QuestRecord questRecord, int cycles = 0);

        /// <summary>
        /// Subclasses can override this to report an invalid setup; the base accepts every goal.
        /// </summary>
        public virtual bool GetIsValid()
        {
            return true;
        }
    }
}
