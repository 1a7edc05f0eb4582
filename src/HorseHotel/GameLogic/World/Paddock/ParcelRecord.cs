/*
 * Saved state of one parcel: its settings id and whether it is unlocked. It also keeps a runtime
 * link to its controller, and a lazily loaded settings reference that is not serialized. Changing
 * IsUnlocked sends a ParcelUnlockEvent, which Parcel listens for to swap its model.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

using elbeRo.Database;
using elbeRo.Serialization;
using elbeRo.Pooling;

using HorseHotel.GameLogic.World.Buildings;
using HorseHotel.GameLogic.World.Paddock;
using elbeRo.EventSystems;
using elbeRo.Extensions;

namespace HorseHotel.GameLogic.World.Paddock
{
	[Serializable]
	[DataContract]
	public class ParcelRecord : SerializedUnique
	{
		// Public Constructors

		public ParcelRecord(ParcelSettings settings)
		{
			parcelSettingsId = settings.Id;
			cachedParcelSettings = settings;

			// A new record starts from the settings' initial unlock state.
			isUnlocked = settings.IsUnlocked;
		}

		// Public Properties

		[IgnoreDataMember]
		public bool IsUnlocked
		{
			get { return isUnlocked; }
			set
			{
				// The event goes out only on an actual change, so setting the same value again
				// notifies no one.
				if (isUnlocked != value)
				{
					isUnlocked = value;

					EventSystem.Instance.SendEvent<ParcelUnlockEvent>((@event) =>
					{
						@event.Record = this;
					});
				}
			}
		}

		[IgnoreDataMember]
		public ParcelController Controller
		{
			get { return controller; }
			set { controller = value; }
		}

		[IgnoreDataMember]
		public Parcel Parcel
		{
			// Null whenever no controller is attached.
			get { return controller != null ? controller.Parcel : null; }
		}

		[IgnoreDataMember]
		public string ParcelSettingsId
		{
			get { return parcelSettingsId; }
		}

		[IgnoreDataMember]
		public ParcelSettings Settings
		{
			get
			{
				// The cache is not serialized, so after loading, the settings are looked up once
				// by id in ParcelDatabase. If no database is available, the result stays null.
				if (!cachedParcelSettings) { cachedParcelSettings = ParcelDatabase.FindById(parcelSettingsId); }

				return cachedParcelSettings;
			}
		}

		// Serialized Fields

		[SerializeField]
		[DataMember]
		private string parcelSettingsId = IdAsset.InvalidId;

		[SerializeField]
		[DataMember]
		private bool isUnlocked = false;

		// Private Fields

		[NonSerialized]
		[IgnoreDataMember]
		private ParcelController controller = null;

		[NonSerialized]
		[IgnoreDataMember]
		private ParcelSettings cachedParcelSettings = null;
	}
}
