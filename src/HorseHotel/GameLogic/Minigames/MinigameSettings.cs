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

        public string Id => id;
    }
}
