/*
 * A component with no members of its own: all behavior comes from AbstractUIStableSubMinigame, and
 * this class only adds the component menu entry.
 */
using UnityEngine;
using HorseHotel.GameLogic.Minigames;
using elbeRo.Singleton;
using HorseHotel.GameLogic.Player;
using HorseHotel.UI.Menus.MinigameStable;

namespace HorseHotel.UI.Menus.MinigameStableGiveFood
{
  [AddComponentMenu("HorseHotel/UI/Menus/MinigameStable/UI: MinigameStable Sub Menu")]
  public class UIStableSubMinigame : AbstractUIStableSubMinigame
  {
  }
}
