// The game imports this namespace but uses none of its types; declared here so the using
// directive resolves.

namespace HorseHotel.GameLogic.Horses.Dressage { }
