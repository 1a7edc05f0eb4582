/*
 * Stores one horse attribute as its type and an integer value that the Value setter keeps between
 * 0 and 100.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// One attribute of a horse with its value from 0 to 100.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class HorseAttribute
    {
        public const int MinValue = 0;
        public const int MaxValue = 100;

        [SerializeField, DataMember] private HorseAttributeType type;
        [SerializeField, DataMember] private int value;

        public HorseAttribute(int value, HorseAttributeType type)
        {
            this.type = type;
            // The value goes through the setter, so constructor values are clamped too: 150 is
            // stored as 100 and -5 as 0.
            Value = value;
        }

        [IgnoreDataMember]
        public HorseAttributeType Type
        {
            get { return type; }
        }

        /// <summary>
        /// Clamped to 0..100.
        /// </summary>
        [IgnoreDataMember]
        public int Value
        {
            get { return value; }
            set { this.value = Mathf.Clamp(value, MinValue, MaxValue); }
        }
    }
}
