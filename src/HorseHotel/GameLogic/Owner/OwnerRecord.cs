/*
 * Serializable owner instance for a mission. It pairs a reference to its owner settings with the
 * name chosen at creation, a localization key that MissionRecord passes through Localizer.
 */
#region

using System;
using System.Runtime.Serialization;
using elbeRo.Database;
using elbeRo.Serialization;
using UnityEngine;

#endregion



namespace HorseHotel.GameLogic.Owner {
    [Serializable]
    [DataContract]
    public sealed class OwnerRecord : SerializedUnique {
        [SerializeField]
        [DataMember]
        private AssetRef< OwnerSettings > ownerSettings;

        [DataMember]
        private string name;

        public OwnerRecord( OwnerSettings ownerSettings, string name ) {
            this.ownerSettings = ownerSettings;
            this.name = name;
        }

        public string Name => name;

        [IgnoreDataMember]
        public OwnerSettings Settings => ownerSettings;
    }
}
