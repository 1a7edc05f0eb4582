/*
 * When the state is entered, asks the game settings for the energy cost of either the running
 * minigame or an assigned minigame, and writes it to an int parameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;
using elbeRo.Attributes;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigames/Get Minigame Energy Cost")]
	public sealed class GetMinigameEnergyCost : AbstractAction
	{
		[SerializeField]
		private bool useCurrentMinigame;

		[SerializeField]
		[HideIf("useCurrentMinigame", true)]
		private MinigameSettings minigame;

		[SerializeField]
		private IntParameter energyCost;

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// When useCurrentMinigame is true, the assigned minigame field is ignored and the
			// runtime's settings instance is used instead.
			var settings = useCurrentMinigame ? Runtime.MinigameSettingsInstance : minigame; 
			energyCost.Value = GameSettings.GetEnergyCostForMinigame(settings);
		}
	}
}
