using elbeRo.UI.Window;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Menus
{
    /// <summary>
    /// Activates the MenuManager's menu of that name; the current menu is deactivated.
    /// </summary>
    [AddComponentMenu("HorseHotel/Menus/Activate Menu")]
    public sealed class ActivateMenu : AbstractAction
    {
        [SerializeField]
        private string menuName;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            MenuManager.Instance.ActivateMenu(menuName);
        }
    }
}
