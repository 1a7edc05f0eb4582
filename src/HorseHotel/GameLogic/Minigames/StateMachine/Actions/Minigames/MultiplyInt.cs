using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Writes value × factor, rounded (e.g. an attribute reward times the score from 0 to 1).
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Multiply Int")]
    public sealed class MultiplyInt : AbstractAction
    {
        [SerializeField]
        private IntParameter value;

        [SerializeField]
        private FloatParameter factor;

        [SerializeField]
        private IntParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            result.Value = Mathf.RoundToInt(value.Value * factor.Value);
        }
    }
}
