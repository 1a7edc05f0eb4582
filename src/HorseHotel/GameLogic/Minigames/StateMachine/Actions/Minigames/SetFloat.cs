using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Sets the float parameter (e.g. resets a score before a minigame is played again).
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Set Float")]
    public sealed class SetFloat : AbstractAction
    {
        [SerializeField]
        private FloatParameter parameter;

        [SerializeField]
        private float value;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            parameter.Value = value;
        }
    }
}
