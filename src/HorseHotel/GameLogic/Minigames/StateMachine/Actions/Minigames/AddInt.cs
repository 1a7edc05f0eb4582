using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Adds the value to the int parameter (e.g. counts a played trick).
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Add Int")]
    public sealed class AddInt : AbstractAction
    {
        [SerializeField]
        private IntParameter parameter;

        [SerializeField]
        private int value;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            parameter.Value += value;
        }
    }
}
