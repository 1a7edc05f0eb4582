/*
 * Pairs an item with a weight so it can take part in weighted random picks through
 * IHasRandomWeight.
 */
using UnityEngine;
using HorseHotel.GameLogic.Horses;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Attributes;
using elbeRo.Database;
using elbeRo.Extensions;
using elbeRo.Math;

namespace HorseHotel.GameLogic.Items
{
	[System.Serializable]
	public sealed class WeightedRandomItemSettings : IHasRandomWeight
	{
		#region Fields

		[SerializeField]
		[VerifyNotNull]
		private ItemSettings itemSettings;

		[SerializeField]
		[Positive()]
		private float randomWeight = 1.0f;

		#endregion
		#region Properties

		public ItemSettings ItemSettings
		{
			get { return itemSettings; }
		}

		public float RandomWeight
		{
			get
			{
				// The bonus is fixed at 1, so the weight comes back unchanged; a stored 2.5
				// returns 2.5.
				float itemBonus = 1.0f;

				return randomWeight * itemBonus;
			}
		}

		#endregion
		#region Constructors

		/// <summary>
		/// Lets code build entries at runtime as well as from serialized data.
		/// </summary>
		public WeightedRandomItemSettings(ItemSettings itemSettings, float weight)
		{
			this.itemSettings = itemSettings;
			randomWeight = weight;
		}
		#endregion
	}
}
