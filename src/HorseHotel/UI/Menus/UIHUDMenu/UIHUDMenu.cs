using HorseHotel.Extensions;
using HorseHotel.GameLogic.Characters;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Items.Tray;
using HorseHotel.GameLogic.Multiplayer.AI;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Quests;
using HorseHotel.GameLogic.Quests.Custom;
using HorseHotel.GameLogic.World.Actions;
using HorseHotel.GameLogic.World.Actions.Review;
using HorseHotel.Platform.IAP;
using HorseHotel.Presention.Physics;
using HorseHotel.UI.Dialogs;
using HorseHotel.UI.Dialogs.IAP;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Localization;
using elbeRo.Pathfinding;
using elbeRo.PlayerInput.Touch;
using elbeRo.Singleton;
using elbeRo.UI.UGUI;
using elbeRo.UI.Window;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Debug = UnityEngine.Debug;

namespace HorseHotel.UI.Menus.UIHUDMenu
{
    [AddComponentMenu("HorseHotel/UI/Menus/UIHUDMenu")]
    public sealed class UIHUDMenu : AbstractPlayerMenu<UIHUDMenu>
    {
        [VerifyNotNull]
        [Header("Buttons")]
        [SerializeField]
        private GameObject cycleDayButton;

        [SerializeField]
        [VerifyNotNull]
        private GameObject homeButton;

        [SerializeField]
        [VerifyNotNull]
        private GameObject shopButton;

        [SerializeField]
        [VerifyNotNull]
        [Header("Daily Spin")]
        private GameObject dailySpinButton;

        [SerializeField]
        [VerifyNotNull]
        private Text dailySpinTimerText;

        [SerializeField]
        [VerifyNotNull]
        private GameObject clock;

        [SerializeField]
        [VerifyNotNull]
        private GameObject dailySpinEffect;

        #region Overrides
        protected override void Awake()
        {
            base.Awake();

            // Link the click for the cycle day button.
            UGUIEventListener.Get(this.cycleDayButton).onPointerClick += HandleCycleDayButtonClickEvent;

            // Link the click for the home button.
            UGUIEventListener.Get(this.homeButton).onPointerClick += HandleHomeButtonClickEvent;

            // Link the click for the shop button.
            UGUIEventListener.Get(this.shopButton).onPointerClick += HandleShopButtonClickEvent;

            // Link the click for the spin wheel button.
            UGUIEventListener.Get(this.dailySpinButton).onPointerClick += HandleSpinWheelButtonClickEvent;

            // Disable for now the shop button.
            shopButton.gameObject.SetActive(false);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void Update()
        {
            base.Update();

            // Time left until the next spin; it becomes negative once the spin is available.
            TimeSpan timeLeft = LocalPlayer.Instance.Record.NextSpinTime - DateTime.Now;
            // The clock shows while at least one second is left. At other times the effect signals
            // that the spin is ready.
            clock.gameObject.SetActive(timeLeft.TotalSeconds >= 1);
            dailySpinEffect.SetActive(!clock.gameObject.activeSelf);
            
            // The text is only formatted while it is visible.
            if (this.dailySpinTimerText.gameObject.activeInHierarchy)
            {
                this.dailySpinTimerText.text = timeLeft.ToDynamicTimeString("D");
            }
        }

        /// <summary>
        /// Back behaves exactly like a click on Home, through the same listener.
        /// </summary>
        protected override void HandleEscapeEvent()
        {
            base.HandleEscapeEvent();

            // Simulate a click on the Home button
            this.homeButton.GetComponent<UGUIEventListener>().OnPointerClick(null);
        }
        #endregion

        #region Event Handlers
        // Event handler for the cycle day button.
        private void HandleCycleDayButtonClickEvent(GameObject go)
        {
            LocalPlayer.Instance.TryCycleDay();
        }

        // Event handler for the home button.
        private void HandleHomeButtonClickEvent(GameObject go)
        {
            // Disable any interaction of the menu.
            SetInteractable(false);

            // Deactivate the HUD menu.
            MonoBehaviourSingleton<MenuManager>.Instance.DeactivateMenu(this, null);

            // Show the mask transition.
            MonoBehaviourSingleton<UIShutterMask>.Instance.Show(null, () =>
                {
                    // Shutdown the local player.
                    LocalPlayer.Instance.Shutdown();

                    // Activate the Main menu, discarding the current history.
                    MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("MainMenu", null, MenuDeactivationType.Deactivate);
                    
                    // Hide the transition.
                    MonoBehaviourSingleton<UIShutterMask>.Instance.Hide();
                },
                true);
        }

        //exec from Android/Unity msg spin
        public void exeSpin(string str)
        {
            MonoBehaviourSingleton<UIDailySpinDialog>.Instance.Show();
        }

        // Event handler for the shop button.
        private void HandleShopButtonClickEvent(GameObject go)
        {
            // Any nonzero reachability counts as a network. In the editor the connection check is
            // skipped.
            bool network = Application.internetReachability > 0 ? true : false;
            // Check if we have a connection.
            if ((IAPManager.Instance.IsConnected & network) || Application.isEditor)
            {
                // Show the iap dialog.
                MonoBehaviourSingleton<IAPShopDialog>.Instance.Show(null);
            }
            else
            {
                // Show a message box; If click yes then attempt a connection.
                MonoBehaviourSingleton<UIMessageBoxYesNoDialog>.Instance.Show("NoConnection.TitleIAP", "NoConnection.Message",
                    UIMessageBoxYesNoDialog.MessageBoxButtons.Yes,
                    () => { IAPManager.Instance.TryConnect(); });
            }
        }

        // Event handler for the spin button.
        private void HandleSpinWheelButtonClickEvent(GameObject button)
        {
            // Acts only once the spin time has been reached; the spin dialog itself is opened from
            // exeSpin.
            if ((LocalPlayer.Instance.Record.NextSpinTime - DateTime.Now).TotalSeconds <= 0)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
                {
                    jc.CallStatic("ShowMsg", "spin");
                }
            }
        }
        #endregion
    }
}
