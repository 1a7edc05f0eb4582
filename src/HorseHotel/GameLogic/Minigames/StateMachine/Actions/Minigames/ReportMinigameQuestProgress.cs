/*
 * On state entry, reports one unit of MinigameGoal progress to the QuestManager and attaches this
 * action's minigame runtime under the "runtime" key, so the progress carries the runtime that
 * raised it.
 */
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.Quests.Goals;
using HorseHotel.GameLogic.World;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/ReportMinigameQuestProgress")]
    public sealed class ReportMinigameQuestProgress : AbstractAction {

        public override void OnStateEnter() {
            base.OnStateEnter();
            QuestManager.ReportQuestProgress(QuestProgress.Create<MinigameGoal>(1).AddParameter("runtime", Runtime));
        }

    }

}
