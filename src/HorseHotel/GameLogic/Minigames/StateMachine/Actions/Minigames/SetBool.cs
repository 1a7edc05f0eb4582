using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Sets the bool parameter (e.g. resets a result before a minigame is played again).
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Set Bool")]
    public sealed class SetBool : AbstractAction
    {
        [SerializeField]
        private BoolParameter parameter;

        [SerializeField]
        private bool value;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            parameter.Value = value;
        }
    }
}
