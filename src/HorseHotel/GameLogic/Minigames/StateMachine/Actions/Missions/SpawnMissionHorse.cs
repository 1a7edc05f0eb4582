/*
 * On state entry, accepts the mission held in the parameter for the local player, then spawns that
 * mission's horse through the HorseManager.
 */
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Missions {
    [AddComponentMenu("HorseHotel/Missions/Spawn Mission Horse")]
    public sealed class SpawnMissionHorse : AbstractAction {
        [SerializeField] private InstanceParameter missionRecord;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            // The value is cast with 'as' to a MissionRecord, and acceptance runs before the horse
            // is spawned.
            MissionRecord missionRecord = this.missionRecord.Value as MissionRecord;
            LocalPlayer.Instance.AcceptMission(missionRecord);
            HorseManager.SpawnHorse(missionRecord.Horse);

        }

        #endregion Methods

    }
}
