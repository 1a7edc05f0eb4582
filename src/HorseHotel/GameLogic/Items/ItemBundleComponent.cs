/*
 * Item component listing the item settings a bundle contains; the property hands out the live
 * list, so any change a caller makes alters the serialized data.
 */
using System.Collections.Generic;
using UnityEngine;
using elbeRo.Attributes;

namespace HorseHotel.GameLogic.Items
{
	[AddComponentMenu("Item Bundle")]
	[elbeRo.Attributes.DisallowMultipleComponent(typeof(ItemBundleComponent))]
	public sealed class ItemBundleComponent : AbstractItemComponent
	{
		#region Fields

		[SerializeField]
		private List<ItemSettings> bundleItems;

		#endregion

		#region Properties

		public List<ItemSettings> BundleItems
		{
			get { return bundleItems; }
		}

		#endregion
	}
}
