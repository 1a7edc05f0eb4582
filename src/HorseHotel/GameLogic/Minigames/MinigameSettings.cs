#region

using elbeRo.StateMachine;
using UnityEngine;

#endregion



namespace HorseHotel.GameLogic.Minigames {
    /// <summary>
    /// A minigame asset: its MinigameStateMachine graph, run by a MinigameRuntime on a copy.
    /// </summary>
    public class MinigameSettings : StateMachineController {
        [SerializeField] private string id;

        /// <summary>
        /// The serialized id, or the asset name when that is empty (as IdAsset).
        /// </summary>
        public string Id => string.IsNullOrEmpty( id ) ? name : id;
    }
}
