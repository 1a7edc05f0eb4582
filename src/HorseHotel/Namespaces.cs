// Namespaces that the game's files import but that hold none of their types. They are declared
// here so those using directives resolve.

namespace HorseHotel.Events.Core { }
namespace HorseHotel.Events.Goals { }
namespace HorseHotel.GameLogic.AssetDatabase { }
namespace HorseHotel.GameLogic.Behaviour { }
namespace HorseHotel.GameLogic.Characters { }
namespace HorseHotel.GameLogic.Horses.Dressage { }
namespace HorseHotel.GameLogic.Item { }
namespace HorseHotel.GameLogic.Items.Tray { }
namespace HorseHotel.GameLogic.Multiplayer.AI { }
namespace HorseHotel.GameLogic.Player.Progress { }
namespace HorseHotel.GameLogic.Quests.Custom { }
namespace HorseHotel.GameLogic.Rider { }
namespace HorseHotel.GameLogic.World.Components { }
namespace HorseHotel.Platform.Environment { }
namespace HorseHotel.PlayerCharacter { }
namespace HorseHotel.Presention.Physics { }
namespace HorseHotel.UI.HUD { }
namespace HorseHotel.UI.Menus.GamePlay { }
