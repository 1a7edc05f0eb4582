/*
 * Base for menus reached through a static, lazily found instance, with an Escape/Cancel handler
 * that fires only while EnableBackButton is on; Activate and Deactivate turn off both that flag
 * and interaction during their transitions.
 */
using elbeRo.Singleton;
using elbeRo.UI.Window;
using System;
using UnityEngine;

namespace HorseHotel.UI.Menus
{
    public abstract class AbstractMenuSingleton<T> : Menu, ISingleton where T : Menu
    {
        private static T instance;
        public static T Instance
        {
            get
            {
                // Unity's null check treats a destroyed menu as missing and forces a new lookup;
                // passing true also finds inactive children.
                if (!instance)
                {
                    instance = MonoBehaviourSingleton<MenuManager>.Instance.GetComponentInChildren<T>(true);
                }
                return instance;
            }
        }

        protected override void OnEnable()
        {
            // Clear the navigation history whenever the menu is enabled.
            MonoBehaviourSingleton<MenuManager>.Instance.ClearNavigationHistory();
            base.OnEnable();
        }

        public virtual bool EnableBackButton { get; set; }

        protected virtual void Update()
        {
            if (UnityEngine.Input.GetKeyUp(KeyCode.Escape) || UnityEngine.Input.GetButtonUp("Cancel"))
            {
                // Ignored while a transition runs or a blocking dialog is open.
                if (EnableBackButton && MonoBehaviourSingleton<MenuManager>.Instance.IsAnyBlockingDialogActive == false)
                {
                    HandleEscapeEvent();
                }
            }
        }

        public override void Activate(Action onComplete = null)
        {
            EnableBackButton = false;

            SetInteractable(false);
            // Interaction and the back key come back only when the base transition completes;
            // onComplete runs before the back key is re-enabled.
            base.Activate(() =>
                          {
                              SetInteractable(true);

                              if (onComplete != null) { onComplete(); }

                              EnableBackButton = true;
                          });
        }

        public override void Deactivate(Action onComplete = null)
        {
            EnableBackButton = false;

            SetInteractable(false);
            base.Deactivate(onComplete);
        }

        /// <summary>
        /// Empty by default; derived menus override it to react to the back key.
        /// </summary>
        protected virtual void HandleEscapeEvent()
        {
        }
    }
}
