using elbeRo.StateMachine;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames
{
	/// <summary>
	/// A minigame asset: its MinigameStateMachine graph, run by a MinigameRuntime on a copy.
	/// </summary>
	public class MinigameSettings : StateMachineController
	{
		#region Fields

		[SerializeField] private string id;

		#endregion

		/// <summary>
		/// The serialized id, or the asset name when that is empty (as IdAsset).
		/// </summary>
		public string Id => string.IsNullOrEmpty( id ) ? name : id;
	}
}
