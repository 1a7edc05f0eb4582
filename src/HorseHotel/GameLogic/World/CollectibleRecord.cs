/*
 * Serializable save data for one collectible: the item it holds, where it lies, whether it
 * collects itself, and, if it came from a spawnpoint, that spawnpoint's Guid.
 */
using elbeRo.Database;
using elbeRo.Serialization;

using System.Runtime.Serialization;

using UnityEngine;

using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Items;

namespace HorseHotel.GameLogic.World
{
	[System.Serializable]
	[DataContract]
	public sealed class CollectibleRecord : SerializedUnique
	{
		// Public Constructor

		public CollectibleRecord(Buildings.Spawnpoint spawnpoint, ItemRecord itemRecord, bool autoCollect)
			: this(spawnpoint.position, spawnpoint.rotation, itemRecord, autoCollect)
		{
			// Runs after the chained constructor has set the id to null, so records created from a
			// spawnpoint keep its Guid and stay tied to it.
			spawnpointSettingsId = spawnpoint.Guid;
		}

		public CollectibleRecord(Vector3 position, Quaternion rotation, ItemRecord itemRecord, bool autoCollect)
		{
			this.itemRecord = itemRecord;

			// Free-position records have no spawnpoint, so on reload
			// CollectiblesManager.Initialize places them at the stored position and rotation.
			spawnpointSettingsId = null;

			// Vector3 and Quaternion values are stored in serializable wrapper types. The
			// properties below convert back on read.
			this.position = position;
			this.rotation = rotation;

			this.autoCollect = autoCollect;
		}

		// Serialized Fields

		[SerializeField]
		[DataMember]
		private ItemRecord itemRecord;

		[SerializeField]
		[DataMember]
		private string spawnpointSettingsId;

		[SerializeField]
		[DataMember]
		private SerializedVector3 position;

		[SerializeField]
		[DataMember]
		private SerializedQuaternion rotation;

		[SerializeField]
		[DataMember]
		private bool autoCollect;

		// Public Properties

		[IgnoreDataMember]
		public string SpawnpointSettingsId { get { return spawnpointSettingsId; } }

		[IgnoreDataMember]
		public ItemRecord ItemRecord { get { return itemRecord; } }

		[IgnoreDataMember]
		public Vector3 Position { get { return position; } set { position = value; } }

		[IgnoreDataMember]
		public Quaternion Rotation { get { return rotation; } set { rotation = value; } }

		[IgnoreDataMember]
		public bool AutoCollect { get { return autoCollect; } set { autoCollect = value; } }
	}
}
