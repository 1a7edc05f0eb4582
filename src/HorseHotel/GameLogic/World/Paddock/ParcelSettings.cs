/*
 * Asset data for one parcel: its starting lock state, its price, whether unlocking adds a horse
 * slot, and the unlock icon, localized text keys and effect prefab.
 */
using UnityEngine;
using elbeRo.Attributes;
using elbeRo.Database;

namespace HorseHotel.GameLogic.World.Paddock
{
	public class ParcelSettings : IdAsset
	{
		/// <summary>
		/// Only the starting state. ParcelRecord copies it when it is created, and keeps the live
		/// value from then on.
		/// </summary>
		public bool IsUnlocked { get { return initiallyUnlocked; } }

		public int CoinPrice { get { return coinPrice; } }

		public bool UnlocksHorseSlot { get { return unlocksHorseSlot; } }

		public Sprite UnlockIcon { get { return unlockIcon; } }

		public string TitleLoca { get { return titleLoca; } }

		public string DescriptionLoca { get { return descriptionLoca; } }

		/// <summary>
		/// Spawned under the parcel by ParcelController.UnlockParcel.
		/// </summary>
		public GameObject UnlockEffect { get { return unlockEffect; } }

		// Serialized Fields

		[SerializeField]
		private int coinPrice = 0;

		[SerializeField]
		private bool initiallyUnlocked = false;

		[SerializeField]
		private bool unlocksHorseSlot = false;

		[SerializeField]
		private Sprite unlockIcon = null;

		/// <summary>
		/// Marked as localized strings. Title and description start empty.
		/// </summary>
		[SerializeField]
		[LocalizedString]
		private string titleLoca = string.Empty;

		[SerializeField]
		[LocalizedString]
		private string descriptionLoca = string.Empty;

		[SerializeField]
		private GameObject unlockEffect = null;
	}
}
