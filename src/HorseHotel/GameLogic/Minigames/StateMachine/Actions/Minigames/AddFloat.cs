using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Adds the value to the float parameter (e.g. a trick's share of the score).
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Add Float")]
    public sealed class AddFloat : AbstractAction
    {
        [SerializeField]
        private FloatParameter parameter;

        [SerializeField]
        private float value;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            parameter.Value += value;
        }
    }
}
