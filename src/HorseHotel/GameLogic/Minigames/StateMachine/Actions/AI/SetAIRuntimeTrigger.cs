/*
 * Fires a named trigger on one horse's GameObjectRuntime when the state is entered. It is the
 * trigger version of the bool-setting action and also implements ITutorialStateMachineAction.
 */
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Item;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.GameLogic.World.Tutorial.Actions;
using elbeRo.GameObjectStateMachine;
using elbeRo.Serialization;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.AI {
    [AddComponentMenu("HorseHotel/Minigame/AI/Set AI Trigger Parameter")]
    public class SetAIRuntimeTrigger : AbstractAction, ITutorialStateMachineAction {

        [SerializeField] private InstanceParameter horse;
        [SerializeField] private StringParameter parameterName;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();

            // A null value or anything other than a HorseRecord fails the cast and check below,
            // leaving every horse untouched.
            HorseRecord horseRecord = this.horse.Value as HorseRecord;
            if(horseRecord) {
                HorseAgent horseAgent = horseRecord.Agent as HorseAgent;
                GameObjectRuntime gameObjectRuntime = horseAgent.GetComponent<GameObjectRuntime>();
                // A horse whose agent has no GameObjectRuntime component is skipped, and the
                // trigger name is read from its parameter only at this moment.
                if (gameObjectRuntime) {
                    gameObjectRuntime.SetTrigger(this.parameterName.Value);
                }
            }

        }

        #endregion Events 

        #endregion Methods

    }

}
