/*
 * Offers a mission to the local player on state entry and holds the state unfinished until
 * TryAcceptMission reports back through its callback. The callback records whether the result was
 * Accepted, stores the mission's horse, and then marks the state finished.
 */
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Missions {
    [AddComponentMenu("HorseHotel/Missions/Try Start Mission")]
    public sealed class TryStartMission : AbstractAction {

        [SerializeField] private InstanceParameter mission;

        [SerializeField] private InstanceParameter horseRecord;

        [SerializeField] private BoolParameter successResult;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            // No mission was drawn: nothing is offered, and the state finishes unaccepted.
            if (this.mission.Value == null) {
                this.successResult.Value = false;
                return;
            }

            // Cleared before the call so the state waits for the callback; a callback that runs at
            // once still sets it true afterwards.
            this.IsFinished = false;
            LocalPlayer.Instance.TryAcceptMission(this.mission.Value as MissionRecord, (acceptResult) => {
                this.successResult.Value = acceptResult == MissionAcceptResult.Accepted;
                // The horse is stored whatever the result, including when the mission was not
                // accepted.
                this.horseRecord.Value = (this.mission.Value as MissionRecord).Horse;
                this.IsFinished = true;
            });
        }

        #endregion Methods

    }

}
