/*
 * Tutorial step that generates a mission and hands it to the state machine through the
 * missionRecord instance parameter, where later actions can read it; a new mission is made on each
 * entry into the state.
 */
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using elbeRo.Database;
using elbeRo.Singleton;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.World.Tutorial.Actions {
    /// <summary>
    /// Generates a mission of the MissionDatabase's first mission for the local player.
    /// </summary>
    [AddComponentMenu("HorseHotel/Tutorial/Get First Mission")]
    public sealed class GetFirstMission : AbstractAction, ITutorialStateMachineAction {
        /// <summary>
        /// Receives the generated mission record when the state is entered.
        /// </summary>
        [SerializeField] private InstanceParameter missionRecord;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            RuntimeDatabaseManager.TryGetDatabase(out AbstractGenericObjectDatabase<MissionSettings> missionDatabase);
            // The registered mission database is cast to MissionDatabase to reach FirstMission.
            this.missionRecord.Value = AbstractSingleton<MissionManager>.Instance.GenerateMission(LocalPlayer.Instance, ((MissionDatabase) missionDatabase).FirstMission);
        }

        #endregion Methods
    }
}
