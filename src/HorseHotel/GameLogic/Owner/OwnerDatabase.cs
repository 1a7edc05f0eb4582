/*
 * Database asset type for OwnerSettings entries; it adds no members.
 */
#region

using elbeRo.Database;

#endregion



namespace HorseHotel.GameLogic.Owner {
    public sealed class OwnerDatabase : AbstractGenericObjectDatabase< OwnerSettings > { }
}
