/*
 * When the state is entered, asks the game settings for the attribute reward of either the running
 * minigame or an assigned minigame, and writes it to an int parameter.
 */
using elbeRo.Attributes;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigames/Get Minigame Attribute Reward")]
	public sealed class GetMinigameAttributeReward : AbstractAction
	{
		[SerializeField]
		private bool useCurrentMinigame;

		[SerializeField]
		[HideIf("useCurrentMinigame", true)]
		private MinigameSettings minigame;

		[SerializeField]
		private IntParameter attributeReward;

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// When useCurrentMinigame is true, the assigned minigame field is ignored and the
			// runtime's settings instance is used instead.
			var settings = useCurrentMinigame ? Runtime.MinigameSettingsInstance : minigame; 
			attributeReward.Value = GameSettings.GetAttributeRewardForMinigame(settings);
		}
	}
}
