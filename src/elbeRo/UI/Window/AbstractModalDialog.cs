using System;
using elbeRo.Singleton;
using UnityEngine;

namespace elbeRo.UI.Window
{
    /// <summary>
    /// Singleton dialog that is shown over the menus. Showing activates its GameObject, refreshes
    /// its data and completes at once; hiding deactivates it, then runs the hide callbacks. While
    /// shown it counts as a blocking dialog for the MenuManager. With HideCurrentMenu the current
    /// menu is deactivated while the dialog is shown, and activated again on hide if it is still
    /// the current menu then.
    /// </summary>
    public abstract class AbstractModalDialog<T> : MonoBehaviourSingleton<T>, IModalDialog where T : MonoBehaviour
    {
        [SerializeField]
        private bool useBackButton = true;

        /// <summary>
        /// True while the dialog is hidden or being hidden; a dialog starts hidden.
        /// </summary>
        protected bool isHiding = true;

        private Action onHide;
        private Menu hiddenMenu;
        private CanvasGroup canvasGroup;

        public bool IsHiding
        {
            get { return isHiding; }
        }

        /// <summary>
        /// True while the dialog is shown and reacts to the back key.
        /// </summary>
        public bool UseBackButton
        {
            get { return useBackButton && !isHiding; }
        }

        public virtual bool HideCurrentMenu { get; set; }

        protected virtual void Update()
        {
        }

        /// <summary>
        /// Refreshes what the dialog shows; called by ShowInternal.
        /// </summary>
        public abstract void UpdateData();

        /// <summary>
        /// Shows the dialog: activates it, calls UpdateData, then onCompleted; onHide runs when the
        /// dialog is hidden later (it replaces an onHide given before). Returns false when the
        /// dialog was already shown (it is then refreshed and onCompleted still runs).
        /// </summary>
        protected virtual bool ShowInternal(Action onHide = null, Action onCompleted = null)
        {
            bool wasHidden = isHiding;
            isHiding = false;
            this.onHide = onHide;

            cachedGameObject.SetActive(true);

            MenuManager menuManager = MenuManager.Instance;
            if (menuManager != null)
            {
                menuManager.RegisterShownDialog(this);
                if (HideCurrentMenu && hiddenMenu == null && menuManager.CurrentMenu != null)
                {
                    hiddenMenu = menuManager.CurrentMenu;
                    hiddenMenu.cachedGameObject.SetActive(false);
                }
            }

            UpdateData();

            if (onCompleted != null)
            {
                onCompleted();
            }
            return wasHidden;
        }

        /// <summary>
        /// Hides the dialog, then runs onComplete and the onHide given to ShowInternal. Returns
        /// false, without running onComplete, when the dialog is already hidden.
        /// </summary>
        public virtual bool Hide(Action onComplete = null)
        {
            if (isHiding)
            {
                return false;
            }
            isHiding = true;

            MenuManager menuManager = MenuManager.Instance;
            if (menuManager != null)
            {
                menuManager.UnregisterShownDialog(this);
                if (hiddenMenu != null && menuManager.CurrentMenu == hiddenMenu)
                {
                    hiddenMenu.cachedGameObject.SetActive(true);
                }
            }
            hiddenMenu = null;

            cachedGameObject.SetActive(false);

            Action hideCallback = onHide;
            onHide = null;
            if (onComplete != null)
            {
                onComplete();
            }
            if (hideCallback != null)
            {
                hideCallback();
            }
            return true;
        }

        /// <summary>
        /// What a tap on the blocker or the close button does: hide.
        /// </summary>
        protected virtual void PerformDefaultAction()
        {
            Hide();
        }

        /// <summary>
        /// Turns input to the dialog on or off through a CanvasGroup on it (added when missing).
        /// </summary>
        protected void SetInteractable(bool interactable)
        {
            canvasGroup = Menu.SetInteractable(cachedGameObject, canvasGroup, interactable);
        }
    }
}
