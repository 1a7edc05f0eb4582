using HorseHotel.GameLogic.Player;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Stable
{
    /// <summary>
    /// Gives the local player's stable its food when the state is entered.
    /// </summary>
    [AddComponentMenu("HorseHotel/Stable/Give Food")]
    public sealed class GiveFood : AbstractAction
    {
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            LocalPlayer.Instance.GiveFood(LocalPlayer.Instance.Record.Stable);
        }
    }
}
