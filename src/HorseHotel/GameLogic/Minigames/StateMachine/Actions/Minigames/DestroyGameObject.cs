/*
 * Destroys the GameObject held in the target parameter when its state is entered.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Destroys the object, if there is one.
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Destroy GameObject")]
    public sealed class DestroyGameObject : AbstractAction
    {
        [SerializeField]
        private GameObjectParameter target;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Unity's bool conversion is false for null and for an already destroyed object, so
            // re-entering the state does nothing.
            if (target.Value)
            {
                Destroy(target.Value);
            }
        }
    }
}
