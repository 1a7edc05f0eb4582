using HorseHotel.GameLogic.Player;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Stable
{
    /// <summary>
    /// Cleans the local player's stable when the state is entered.
    /// </summary>
    [AddComponentMenu("HorseHotel/Stable/Remove Dirt")]
    public sealed class RemoveDirt : AbstractAction
    {
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            LocalPlayer.Instance.RemoveDirt(LocalPlayer.Instance.Record.Stable);
        }
    }
}
