using System;
using HorseHotel.GameLogic.Missions;

namespace HorseHotel.Database
{
    /// <summary>
    /// The player's accepted missions.
    /// </summary>
    [Serializable]
    public sealed class MissionRuntimeDatabase : AbstractRuntimeDatabase<MissionRecord>
    {
    }
}
