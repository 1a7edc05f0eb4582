/*
 * Narrows the type check for MinigameGoal by comparing the minigame that a progress's "runtime"
 * value ran with the goal's Minigame. A goal without a Minigame accepts every minigame progress.
 */
#region Using Directives

using HorseHotel.GameLogic.Minigames.StateMachine;
using HorseHotel.GameLogic.Quests.Controller;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.Quests.Records;
using elbeRo.StateMachine;

#endregion

namespace HorseHotel.GameLogic.Quests.Goals
{
    public class MinigameGoalController : AbstractQuestGoalController<QuestGoalRecord, MinigameGoal>
    {
        public MinigameGoalController(QuestRecord questRecord, MinigameGoal questGoal, QuestGoalRecord questGoalRecord)
            : base(questRecord, questGoal, questGoalRecord)
        {
        }

        public override bool CheckProgressEvent(QuestProgress progress)
        {
            bool checkResult = base.CheckProgressEvent(progress);

            if (checkResult)
            {
                MinigameRuntime runtime;
                progress.TryGetValue("runtime", out runtime);

                // When a runtime is present, a goal with a Minigame matches only when the Id of
                // the runtime's settings instance equals the goal minigame's Id.
                if (runtime)
                {
                    checkResult &= this.questGoal.Minigame == null || runtime.MinigameSettingsInstance.Id.Equals(this.questGoal.Minigame.Id);
                }
                else
                {
                    // A progress without a runtime matches only goals that name no minigame, so a
                    // goal for a specific minigame needs the runtime value to count.
                    checkResult &= this.questGoal.Minigame == null;
                }
            }

            return checkResult;
        }
    }
}
