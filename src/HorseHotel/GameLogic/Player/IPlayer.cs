/*
 * A player exposes its PlayerRecord and takes collectibles through AddCollectible.
 */
using HorseHotel.GameLogic.World;

namespace HorseHotel.GameLogic.Player
{
    public interface IPlayer
    {
        PlayerRecord Record { get; }

        bool AddCollectible(CollectibleRecord collectibleRecord);
    }
}
