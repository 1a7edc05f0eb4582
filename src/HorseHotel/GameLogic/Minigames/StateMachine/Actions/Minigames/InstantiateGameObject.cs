using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
    /// <summary>
    /// Instantiates the prefab (e.g. the 3D item that follows the finger) and writes the copy; null
    /// when there is no prefab (an item without a 3D model).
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

            result.Value = prefab.Value ? Instantiate(prefab.Value) : null;
        }
    }
}
