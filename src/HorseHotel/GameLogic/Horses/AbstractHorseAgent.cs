using System.Collections.Generic;
using HorseHotel.GameLogic.Agent;
using UnityEngine;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// Scene side of a horse: an agent with body parts that minigames point at.
    /// </summary>
    public abstract class AbstractHorseAgent : AbstractAgent
    {
        [SerializeField]
        private List<HorseBodyPart> bodyParts = new List<HorseBodyPart>();

        public List<HorseBodyPart> BodyParts
        {
            get { return bodyParts; }
        }

        /// <summary>
        /// Removes what shows the horse asleep, once it wakes up.
        /// </summary>
        public abstract void CleanUpSleepEffect();
    }
}
