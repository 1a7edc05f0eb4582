/*
 * Draws one random mission for the local player on each state entry while a countdown parameter is
 * positive, generating a MissionRecord through the MissionManager and decrementing the countdown.
 * Once the count reaches zero, or no mission is drawn, the record parameter is set to null, which
 * the try-start action treats as nothing to offer.
 */
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using elbeRo.Singleton;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Missions {
    [AddComponentMenu("HorseHotel/Missions/Get Random Mission")]
    public sealed class GetRandomMission : AbstractAction {
        [SerializeField] private IntParameter missionsToStart;
        [SerializeField] private InstanceParameter missionRecord;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            if (this.missionsToStart.Value > 0) {
                this.missionsToStart.Value--;
                // When no mission matches the player's unlocked horse types, this entry draws none.
                MissionSettings missionSettings = MissionDatabase.GetRandomMission(LocalPlayer.Instance);
                this.missionRecord.Value = missionSettings ? AbstractSingleton<MissionManager>.Instance.GenerateMission(LocalPlayer.Instance, missionSettings) : null;
            } else {
                this.missionRecord.Value = null;
            }
        }

        #endregion Methods
    }
}
