/*
 * Sets a named bool on one horse's GameObjectRuntime when the state is entered, letting a minigame
 * state machine steer that horse's own runtime. The horse is read from an InstanceParameter; the
 * bool's name and value come from two more parameters, all read at entry time.
 */
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Item;
using elbeRo.GameObjectStateMachine;
using elbeRo.StateMachine.Parameters;
using elbeRo.Serialization;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.AI {
    [AddComponentMenu("HorseHotel/Minigame/AI/Set AI Bool Parameter")]
    public class SetAIRuntimeBool : AbstractAction {

        [SerializeField] private InstanceParameter horse;
        [SerializeField] private StringParameter parameterName;
        [SerializeField] private BoolParameter enable;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();

            // The cast yields null for any value that is not a HorseRecord, and the check then
            // skips the body, so the action does nothing for such values.
            HorseRecord horseRecord = this.horse.Value as HorseRecord;
            if(horseRecord) {
                HorseAgent horseAgent = horseRecord.Agent as HorseAgent;
                GameObjectRuntime gameObjectRuntime = horseAgent.GetComponent<GameObjectRuntime>();
                if (gameObjectRuntime) {
                    gameObjectRuntime.SetBool(this.parameterName.Value, this.enable.Value);
                }
            }

        }

        #endregion Events 

        #endregion Methods

    }

}
