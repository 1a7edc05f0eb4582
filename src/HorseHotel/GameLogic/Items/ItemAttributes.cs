/*
 * Serializable price and count pair used by item settings and item records. Both are marked to
 * stay between 0 and Int32.MaxValue, and count starts at 1.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using elbeRo.Attributes;

namespace HorseHotel.GameLogic.Items
{
	[System.Serializable]
	[DataContract]
	public sealed class ItemAttributes
	{
		#region Fields

		[SerializeField]
		[DataMember]
		[Clamp(0, Int32.MaxValue)]
		public int price;

		[SerializeField]
		[DataMember]
		[Clamp(0, Int32.MaxValue)]
		public int count = 1;

		#endregion
	}
}
