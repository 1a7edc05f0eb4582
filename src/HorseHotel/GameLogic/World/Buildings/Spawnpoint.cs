using System;
using UnityEngine;

namespace HorseHotel.GameLogic.World.Buildings
{
	/// <summary>
	/// A place where a collectible can spawn. Saved collectibles find it again by its Guid, so the
	/// Guid is part of the scene data and must be unique and stable.
	/// </summary>
	[Serializable]
	public sealed class Spawnpoint
	{
		#region Fields

		public Vector3 position;

		public Quaternion rotation = Quaternion.identity;

		[SerializeField]
		private string guid;

		#endregion

		#region Properties

		public string Guid
		{
			get { return guid; }
		}

		#endregion
	}
}
