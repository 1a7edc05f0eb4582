/*
 * On state entry, fires the "Flee" trigger on the GameObjectRuntime of each horse the local player
 * owns, except the one held in the horse parameter. That horse is excluded by a reference
 * comparison, so if the parameter is null or not a HorseRecord, no horse is excluded.
 */
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Item;
using HorseHotel.GameLogic.Player;
using elbeRo.GameObjectStateMachine;
using elbeRo.StateMachine.Parameters;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.AI {
    [AddComponentMenu("HorseHotel/Minigame/AI/Shoo Other Horses Away")]
    public class ShooOtherHorsesAway : AbstractAction {

        [SerializeField] private InstanceParameter horse;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();

            HorseRecord currentHorseRecord = this.horse.Value as HorseRecord;
            LocalPlayer.Instance.Record.Horses.ForEach(horse => {
                if (horse != currentHorseRecord) {
                    HorseAgent horseAgent = horse.Agent as HorseAgent;
                    GameObjectRuntime gameObjectRuntime = horseAgent.GetComponent<GameObjectRuntime>();
                    // Only horses whose agent carries a GameObjectRuntime receive the trigger; the
                    // others are passed over.
                    if(gameObjectRuntime) {
                        gameObjectRuntime.SetTrigger("Flee");
                    }
                }
            });

        }

        #endregion Events 

        #endregion Methods

    }

}
