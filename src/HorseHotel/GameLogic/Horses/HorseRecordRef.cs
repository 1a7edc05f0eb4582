using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// A mission's reference to its horse. It keeps the record itself, so it resolves for missions
    /// that are not accepted yet; the save keeps the same object as the player's horse list.
    /// </summary>
    [Serializable]
    [DataContract]
    public struct HorseRecordRef
    {
        [SerializeField, DataMember] private HorseRecord horseRecord;

        public static implicit operator HorseRecordRef(HorseRecord horseRecord)
        {
            return new HorseRecordRef { horseRecord = horseRecord };
        }

        public static implicit operator HorseRecord(HorseRecordRef horseRecordRef)
        {
            return horseRecordRef.horseRecord;
        }
    }
}
