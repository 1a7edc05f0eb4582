using HorseHotel.GameLogic.Player;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Stable
{
    /// <summary>
    /// Gives the local player's stable its water when the state is entered.
    /// </summary>
    [AddComponentMenu("HorseHotel/Stable/Give Water")]
    public sealed class GiveWater : AbstractAction
    {
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            LocalPlayer.Instance.GiveWater(LocalPlayer.Instance.Record.Stable);
        }
    }
}
