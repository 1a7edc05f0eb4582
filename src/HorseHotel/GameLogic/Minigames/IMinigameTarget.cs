using HorseHotel.GameLogic.Minigames.StateMachine;

namespace HorseHotel.GameLogic.Minigames
{
	/// <summary>
	/// Something a minigame is played on, such as a horse; it knows the runtime playing on it.
	/// </summary>
	public interface IMinigameTarget
	{
		/// <summary>
		/// Set by the runtime while it plays on this target, null otherwise.
		/// </summary>
		MinigameRuntime CurrentMinigameRuntime { get; set; }
	}
}
