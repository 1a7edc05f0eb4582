/*
 * When the state is entered, writes the attribute type from the item's horse attribute component
 * to an instance parameter and logs it.
 */
using HorseHotel.GameLogic.Items;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Horses/Get Item Attribute Type")]
	public sealed class GetItemAttributeType : AbstractAction
	{
		[SerializeField]
		private ObjectParameter item;

		[SerializeField]
		private InstanceParameter type;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			ItemSettings Item = item.Value as ItemSettings;

			type.Value = Item.GetComponent<HorseAttributeComponent>().AttributeType;

			Debug.Log("Given item has type " + type.Value);
		}
	}
}
