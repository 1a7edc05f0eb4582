using System;
using elbeRo.Singleton;
using UnityEngine;

namespace elbeRo.UI.Window
{
    /// <summary>
    /// Singleton dialog that is shown over the menus. Showing activates its GameObject, refreshes
    /// its data and fades it in; hiding fades it out, deactivates it, then runs the hide callbacks.
    /// Each fade takes fadeDuration and its callbacks run when it completes; a fade started during
    /// another stops it. While shown, until its fade-out completes, it counts as a blocking dialog
    /// for the MenuManager. With HideCurrentMenu the current menu is deactivated while the dialog
    /// is shown, and activated again when the fade-out completes if it is still the current menu.
    /// </summary>
    public abstract class AbstractModalDialog<T> : MonoBehaviourSingleton<T>, IModalDialog where T : MonoBehaviour
    {
        [SerializeField]
        private bool useBackButton = true;

        [SerializeField]
        private float fadeDuration = 0.25f;

        /// <summary>
        /// True while the dialog is hidden or being hidden; a dialog starts hidden.
        /// </summary>
        protected bool isHiding = true;

        private Action onHide;
        private Menu hiddenMenu;
        private CanvasGroup canvasGroup;
        private Action onFaded;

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
        /// Shows the dialog: activates it, calls UpdateData and fades it in, then onCompleted; onHide
        /// runs when the dialog is hidden later (it replaces an onHide given before). A hide still
        /// fading out completes first. Returns false when the dialog was already shown (it is then
        /// refreshed, and onCompleted runs with the fade-in's callbacks).
        /// </summary>
        protected virtual bool ShowInternal(Action onHide = null, Action onCompleted = null)
        {
            if (isHiding)
            {
                CompleteFade();
            }
            bool wasHidden = isHiding;
            isHiding = false;
            this.onHide = onHide;

            if (wasHidden)
            {
                cachedGameObject.SetActive(true);
                canvasGroup = Menu.GetCanvasGroup(cachedGameObject, canvasGroup);
                canvasGroup.alpha = 0f;
            }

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

            Fade(1f, onFaded + onCompleted);
            return wasHidden;
        }

        /// <summary>
        /// Hides the dialog: fades it out, deactivates it, then runs onComplete and the onHide given
        /// to ShowInternal; a show still fading in never completes. Returns false, without running
        /// onComplete, when the dialog is already hidden.
        /// </summary>
        public virtual bool Hide(Action onComplete = null)
        {
            if (isHiding)
            {
                return false;
            }
            isHiding = true;

            Action hideCallback = onHide;
            onHide = null;
            Fade(0f, () =>
            {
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
                if (onComplete != null)
                {
                    onComplete();
                }
                if (hideCallback != null)
                {
                    hideCallback();
                }
            });
            return true;
        }

        /// <summary>
        /// Tweens the alpha of the dialog's CanvasGroup (added when missing) over fadeDuration,
        /// then runs onFaded; the fade running before is stopped without its callbacks.
        /// </summary>
        private void Fade(float alpha, Action onFaded)
        {
            canvasGroup = Menu.GetCanvasGroup(cachedGameObject, canvasGroup);
            Go.killAllTweensWithTarget(canvasGroup);
            this.onFaded = onFaded;
            Go.to(canvasGroup, fadeDuration, new GoTweenConfig().floatProp("alpha", alpha).onComplete(t => CompleteFade()));
        }

        /// <summary>
        /// Ends the running fade, if any, and runs its callbacks.
        /// </summary>
        private void CompleteFade()
        {
            Go.killAllTweensWithTarget(canvasGroup);
            Action faded = onFaded;
            onFaded = null;
            if (faded != null)
            {
                faded();
            }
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
