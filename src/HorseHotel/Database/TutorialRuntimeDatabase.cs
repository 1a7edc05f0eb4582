using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace HorseHotel.Database
{
    /// <summary>
    /// The player's tutorial progress: the ids of the tutorials seen.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class TutorialRuntimeDatabase : AbstractRuntimeDatabase<string>
    {
    }
}
