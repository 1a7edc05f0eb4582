using System;
using elbeRo.General;
using UnityEngine;

namespace elbeRo.UI.Window
{
    /// <summary>
    /// A screen of the UI, a child of the MenuManager, known by its GameObject's name. Activate and
    /// Deactivate switch the GameObject and complete at once.
    /// </summary>
    public class Menu : CachedMonoBehaviour
    {
        private CanvasGroup canvasGroup;

        public virtual void Activate(Action onComplete = null)
        {
            cachedGameObject.SetActive(true);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public virtual void Deactivate(Action onComplete = null)
        {
            cachedGameObject.SetActive(false);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>
        /// Turns input to the menu on or off through a CanvasGroup on it (added when missing). A
        /// window whose input is off still catches taps, and does nothing with them.
        /// </summary>
        protected void SetInteractable(bool interactable)
        {
            canvasGroup = SetInteractable(cachedGameObject, canvasGroup, interactable);
        }

        /// <summary>
        /// Shared with the dialogs: sets the window's CanvasGroup, adding one when missing.
        /// </summary>
        internal static CanvasGroup SetInteractable(GameObject window, CanvasGroup canvasGroup, bool interactable)
        {
            canvasGroup = GetCanvasGroup(window, canvasGroup);
            canvasGroup.interactable = interactable;
            return canvasGroup;
        }

        /// <summary>
        /// The window's CanvasGroup: the one given, else the window's own, added when missing.
        /// </summary>
        internal static CanvasGroup GetCanvasGroup(GameObject window, CanvasGroup canvasGroup)
        {
            if (canvasGroup == null)
            {
                canvasGroup = window.GetComponent<CanvasGroup>();
                if (canvasGroup == null)
                {
                    canvasGroup = window.AddComponent<CanvasGroup>();
                }
            }
            return canvasGroup;
        }
    }
}
