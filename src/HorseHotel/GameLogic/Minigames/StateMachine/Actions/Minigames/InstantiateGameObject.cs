using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Instantiates the prefab (e.g. the 3D item that follows the finger) and writes the copy.
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Instantiate GameObject")]
    public sealed class InstantiateGameObject : AbstractAction
    {
        [SerializeField]
        private GameObjectParameter prefab;

        [SerializeField]
        private GameObjectParameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            result.Value = Instantiate(prefab.Value);
        }
    }
}
