#region

using System;

#endregion



namespace HorseHotel.GameLogic.Missions {
    /// <summary>
    /// Why a mission cannot be finished; None means it can.
    /// </summary>
    [Flags]
    public enum MissionFinishError {
        None = 0,
        AlreadyFinished = 1 << 0,
        NotFinished = 1 << 1
    }
}
