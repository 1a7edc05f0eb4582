/*
 * On state entry, takes the next trick from the queue in randomTricksQueue and makes it the
 * current trick, logging its name. Each entry removes one trick, and the queue must not be empty
 * on entry, since Queue.Dequeue throws when it is.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using HorseHotel.GameLogic.Minigames.Lunge;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using elbeRo.StateMachine.Parameters;
using elbeRo.Utility;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Component = UnityEngine.Component;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Lunge {
    [AddComponentMenu("HorseHotel/Minigame/Lunge/Start Next Lunge Trick")]
    public class StartNextLungeTrick : AbstractAction {

        [SerializeField] private InstanceParameter randomTricksQueue;
        [SerializeField] private InstanceParameter currentTrick;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();

            Queue<LungeTrickSettings> tricks = (Queue<LungeTrickSettings>) this.randomTricksQueue.Value;
            this.currentTrick.Value = tricks.Dequeue();
            Debug.Log("Start next Lunge Trick: " + (this.currentTrick.Value as LungeTrickSettings).name);
        }

        #endregion Events 

        #endregion Methods

    }
}
