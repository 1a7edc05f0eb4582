using System;
using System.Runtime.Serialization;
using elbeRo.Database;
using elbeRo.Serialization;
using UnityEngine;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// The player's state of one horse definition: whether it is unlocked.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class HorseSettingsRecord : SerializedUnique
    {
        [SerializeField, DataMember] private string horseSettingsId = IdAsset.InvalidId;
        [SerializeField, DataMember] private bool unlocked;

        /// <summary>
        /// Starts with the asset's initial unlock state.
        /// </summary>
        public HorseSettingsRecord(HorseSettings settings)
        {
            horseSettingsId = settings.Id;
            unlocked = settings.Unlocked;
        }

        [IgnoreDataMember]
        public string HorseSettingsId
        {
            get { return horseSettingsId; }
        }

        [IgnoreDataMember]
        public bool Unlocked
        {
            get { return unlocked; }
            set { unlocked = value; }
        }
    }
}
