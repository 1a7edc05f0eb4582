/*
 * Item component that says which horse attribute types an item raises and by how many points. Both
 * values are set in serialized data and read-only at runtime.
 */
using System;
using System.Runtime.Serialization;
using HorseHotel.GameLogic.Horses;
using UnityEngine;
using elbeRo.Attributes;

namespace HorseHotel.GameLogic.Items
{
	[AddComponentMenu("Horse Attribute")]
	[elbeRo.Attributes.DisallowMultipleComponent(typeof(HorseAttributeComponent))]
	public sealed class HorseAttributeComponent : AbstractItemComponent
	{
		#region Fields

		/// <summary>
		/// Edited as a flag mask, so one value can hold several attribute types.
		/// </summary>
		[SerializeField]
		[DataMember]
		[EnumFlagMask]
		private HorseAttributeType attributeType;

		[SerializeField]
		[DataMember]
		[Clamp(0, Int32.MaxValue)]
		[Tooltip("The amount of points this item grants to the given attributetype")]
		private int statsAmount = 1;

		#endregion

		#region Properties

		public HorseAttributeType AttributeType
		{
			get { return attributeType; }
		}

		public int StatsAmount
		{
			get { return statsAmount; }
		}

		#endregion
	}
}
