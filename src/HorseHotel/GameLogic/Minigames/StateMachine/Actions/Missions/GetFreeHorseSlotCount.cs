/*
 * On state entry, stores how many more horses the local player could take: available slots minus
 * active horses, clamped to between 0 and the available slot count.
 */
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Missions {
    [AddComponentMenu("HorseHotel/Missions/Get Free Horse Slot count")]
    public sealed class GetFreeHorseSlotCount : AbstractAction {

        [SerializeField] private IntParameter result;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            int availableHorseSlots = LocalPlayer.Instance.AvailableHorseSlots;
            int activeHorsesCount = LocalPlayer.Instance.ActiveHorsesCount;
            // For example, 5 slots with 7 active horses gives -2, which is clamped to 0.
            this.result.Value = Mathf.Clamp(availableHorseSlots - activeHorsesCount, 0, availableHorseSlots);
        }

        #endregion Methods

    }

}
