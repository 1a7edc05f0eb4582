using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// The attributes of one horse, one entry per HorseAttributeType.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class HorseAttributes
    {
        [SerializeField, DataMember] private List<HorseAttribute> attributes = new List<HorseAttribute>();

        public HorseAttributes()
        {
        }

        [IgnoreDataMember]
        public List<HorseAttribute> All
        {
            get { return attributes; }
        }

        public void AddAttribute(HorseAttribute attribute)
        {
            attributes.Add(attribute);
        }

        /// <summary>
        /// Returns null when the horse has no attribute of that type.
        /// </summary>
        public HorseAttribute GetAttribute(HorseAttributeType type)
        {
            return attributes.Find(a => a.Type == type);
        }
    }
}
