using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Sets the int parameter (e.g. resets a counter before a minigame is played again).
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Set Int")]
    public sealed class SetInt : AbstractAction
    {
        [SerializeField]
        private IntParameter parameter;

        [SerializeField]
        private int value;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            parameter.Value = value;
        }
    }
}
