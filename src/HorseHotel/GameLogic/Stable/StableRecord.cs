using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace HorseHotel.GameLogic.Stable
{
    /// <summary>
    /// The stable's state of the day: food, water and cleanliness. A new stable and every new day
    /// start without food and water and dirty.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class StableRecord
    {
        [SerializeField, DataMember] private bool hasFood;
        [SerializeField, DataMember] private bool hasWater;
        [SerializeField, DataMember] private bool isClean;

        public StableRecord()
        {
        }

        [IgnoreDataMember]
        public bool HasFood
        {
            get { return hasFood; }
        }

        [IgnoreDataMember]
        public bool HasWater
        {
            get { return hasWater; }
        }

        [IgnoreDataMember]
        public bool IsClean
        {
            get { return isClean; }
        }

        public void GiveFood(bool value)
        {
            hasFood = value;
        }

        public void GiveWater(bool value)
        {
            hasWater = value;
        }

        public void RemoveDirt(bool value)
        {
            isClean = value;
        }

        /// <summary>
        /// Over night the horses eat, drink and dirty the stable.
        /// </summary>
        public void OnDayCycled()
        {
            hasFood = false;
            hasWater = false;
            isClean = false;
        }
    }
}
