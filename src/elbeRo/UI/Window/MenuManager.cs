using System;
using System.Collections.Generic;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Singleton;
using UnityEngine;

namespace elbeRo.UI.Window
{
    /// <summary>
    /// Switches the menus, which are its children (found by GameObject name, inactive ones
    /// included), and knows which modal dialogs are shown. Every ActivateMenu sends a
    /// MenuSwitchEvent.
    /// </summary>
    [AddComponentMenu("elbeRo/UI/Window/MenuManager")]
    public class MenuManager : MonoBehaviourSingleton<MenuManager>
    {
        private readonly List<IModalDialog> shownDialogs = new List<IModalDialog>();
        private int pendingTransitions;

        /// <summary>
        /// The menu last activated, until it is deactivated.
        /// </summary>
        internal Menu CurrentMenu { get; private set; }

        /// <summary>
        /// True while any modal dialog is shown.
        /// </summary>
        public bool IsAnyBlockingDialogActive
        {
            get
            {
                shownDialogs.RemoveAll(d => (d as UnityEngine.Object) == null);
                return shownDialogs.Count > 0;
            }
        }

        /// <summary>
        /// True while a menu activation or deactivation has not completed.
        /// </summary>
        public bool IsPendingTransition
        {
            get { return pendingTransitions > 0; }
        }

        /// <summary>
        /// Nothing to clear: no navigation history is kept, as nothing would read it.
        /// </summary>
        public void ClearNavigationHistory()
        {
        }

        /// <summary>
        /// Activates the named menu; the menu that was current is deactivated or kept as
        /// deactivationType says. Logs an error when no child menu has the name.
        /// </summary>
        public void ActivateMenu(string menuName, Action onComplete = null, MenuDeactivationType deactivationType = MenuDeactivationType.Deactivate)
        {
            Menu menu = FindMenu(menuName);
            if (menu == null)
            {
                Debug.LogError("MenuManager: no menu named " + menuName);
                return;
            }

            Menu previous = CurrentMenu;
            if (previous != null && previous != menu)
            {
                if (deactivationType == MenuDeactivationType.Deactivate)
                {
                    DeactivateMenu(previous, null);
                }
            }

            CurrentMenu = menu;
            pendingTransitions++;
            menu.Activate(() =>
            {
                pendingTransitions--;
                if (onComplete != null)
                {
                    onComplete();
                }
            });

            EventSystem.Instance.SendEvent<MenuSwitchEvent>(e =>
            {
                e.PreviousMenu = previous;
                e.Menu = menu;
            });
        }

        /// <summary>
        /// Deactivates the menu through its transition; it stops being the current menu.
        /// </summary>
        public void DeactivateMenu(Menu menu, Action onComplete)
        {
            if (menu == null)
            {
                return;
            }
            if (CurrentMenu == menu)
            {
                CurrentMenu = null;
            }
            pendingTransitions++;
            menu.Deactivate(() =>
            {
                pendingTransitions--;
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }

        /// <summary>
        /// Deactivates the named menu's GameObject at once, without its transition.
        /// </summary>
        public void DeactivateMenuImmediately(string menuName)
        {
            Menu menu = FindMenu(menuName);
            if (menu == null)
            {
                Debug.LogError("MenuManager: no menu named " + menuName);
                return;
            }
            if (CurrentMenu == menu)
            {
                CurrentMenu = null;
            }
            menu.cachedGameObject.SetActive(false);
        }

        internal void RegisterShownDialog(IModalDialog dialog)
        {
            if (!shownDialogs.Contains(dialog))
            {
                shownDialogs.Add(dialog);
            }
        }

        internal void UnregisterShownDialog(IModalDialog dialog)
        {
            shownDialogs.Remove(dialog);
        }

        private Menu FindMenu(string menuName)
        {
            Menu[] menus = GetComponentsInChildren<Menu>(true);
            for (int i = 0; i < menus.Length; i++)
            {
                if (menus[i].name == menuName)
                {
                    return menus[i];
                }
            }
            return null;
        }
    }
}
