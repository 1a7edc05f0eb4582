/*
 * When the state is entered, finds the horse attribute component on the item settings object and
 * writes its stats amount to an int parameter.
 */
using HorseHotel.GameLogic.Items;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Get Item Amount")]
	public sealed class GetItemAmount : AbstractAction
	{
		[SerializeField]
		private ObjectParameter item;

		[SerializeField]
		private IntParameter resultAmount;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			ItemSettings Item = item.Value as ItemSettings;

			// The item parameter must hold an ItemSettings that carries a HorseAttributeComponent.
			HorseAttributeComponent AttributeComponent = Item.GetComponent<HorseAttributeComponent>();

			resultAmount.Value = AttributeComponent.StatsAmount;
		}
	}
}
