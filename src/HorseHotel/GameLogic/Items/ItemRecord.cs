/*
 * Serializable record of an owned item that stores the id of its item settings plus its own price
 * and count. It resolves the settings lazily from the runtime database. A reference-type setting
 * with a target is unwrapped on construction, so the record stores the target's id.
 */
using System;
using System.Runtime.Serialization;
using elbeRo.Attributes;

using elbeRo.Database;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Serialization;
using UnityEngine;
using Object = System.Object;

namespace HorseHotel.GameLogic.Items
{
	[Serializable]
	[DataContract]
	public sealed class ItemRecord : SerializedUnique
	{
		#region Fields

		[SerializeField]
		[DataMember]
		private string itemSettingsId = IdAsset.InvalidId;

		[SerializeField]
		[DataMember]
		private ItemAttributes attributes = new ItemAttributes();

		/// <summary>
		/// Not serialized, so after loading it stays null until ItemSettings looks it up by id.
		/// </summary>
		[NonSerialized]
		[IgnoreDataMember]
		private ItemSettings cachedItem;

		#endregion
		#region Properties

		[IgnoreDataMember]
		public string ItemSettingsId
		{
			get { return itemSettingsId; }
		}

		[IgnoreDataMember]
		public Sprite Icon
		{
			// Reads only the cache and never starts the lookup, so after loading it gives null
			// until ItemSettings has been read.
			get { return cachedItem ? cachedItem.Image : null; }
		}

		[IgnoreDataMember]
		public int Price
		{
			get { return attributes.price; }
			set { attributes.price = value; }
		}

		[IgnoreDataMember]
		public int Count
		{
			get { return attributes.count; }
			set { attributes.count = value; }
		}

		[IgnoreDataMember]
		public ItemSettings ItemSettings
		{
			get
			{
				if(cachedItem == null)
				{
					RuntimeDatabaseManager.TryGetAsset(ItemSettingsId, out cachedItem);
				}
				return cachedItem;
			}
		}

		#endregion
		#region Constructors
		public ItemRecord(ItemSettings item)
		{
			if(item.Type == ItemType.Reference && item.Reference)
			{
				itemSettingsId = item.Reference.Id;
				cachedItem = item.Reference;
			}
			else
			{
				itemSettingsId = item.Id;
				cachedItem = item;
			}

			// Count comes from the passed item's own attributes. Price is not copied and keeps the
			// ItemAttributes default until set.
			attributes.count = item.Count;
		}

		#endregion

		/// <summary>
		/// Goes through ItemSettings, so the stored id must resolve in the runtime database.
		/// </summary>
		public string GetLocalizedName()
		{
			return Localizer.Get(ItemSettings.Name);
		}

		public string GetLocalizedDescriptionName()
		{
			return Localizer.Get(ItemSettings.Description);
		}
	}
}
