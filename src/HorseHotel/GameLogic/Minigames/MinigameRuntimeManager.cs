using HorseHotel.GameLogic.Minigames.StateMachine;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames
{
	/// <summary>
	/// Starts minigames, one at a time: each runs in a MinigameRuntimeBehaviour on its own
	/// GameObject, which is destroyed when the run ends.
	/// </summary>
	public static class MinigameRuntimeManager
	{
		#region Fields

		private static MinigameRuntimeBehaviour behaviour;

		#endregion

		/// <summary>
		/// The running minigame, null when none runs.
		/// </summary>
		public static MinigameRuntime Current { get; internal set; }


		/// <summary>
		/// A running minigame is cancelled first. The returned runtime may already have ended
		/// when its graph finishes on entry.
		/// </summary>
		public static MinigameRuntime StartMinigame( MinigameSettings minigame, IMinigameTarget target )
		{
			if (Current) Current.CancelMinigame();

			behaviour = new GameObject( "Minigame " + minigame.name ).AddComponent<MinigameRuntimeBehaviour>();

			return behaviour.Initialize( minigame, target );
		}


		internal static void OnMinigameEnded( MinigameRuntime runtime )
		{
			if (ReferenceEquals( Current, runtime )) Current = null;

			if (behaviour != null && ReferenceEquals( behaviour.Runtime, runtime ))
			{
				Object.Destroy( behaviour.gameObject );
				behaviour = null;
			}
		}
	}
}
