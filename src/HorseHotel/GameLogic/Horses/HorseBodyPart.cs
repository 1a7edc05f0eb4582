using System;
using UnityEngine;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// A body part of a horse agent and the bone it follows.
    /// </summary>
    [Serializable]
    public sealed class HorseBodyPart
    {
        public BodyPartType bodyPartType;

        public Transform bone;
    }
}
