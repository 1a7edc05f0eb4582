using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.World.Components;
using HorseHotel.GameLogic.World.Paddock;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Localization.Localize;
using elbeRo.UI.UGUI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace HorseHotel.UI.Dialogs
{
    /// <summary>
    /// Dialog to show the parcel's price and the player's funds, allowing the purchase or not.
    /// </summary>
    [AddComponentMenu("HorseHotel/UI/Dialogs/UI: Unlock Parcel Dialog")]
    public class UnlockParcelDialog : AbstractDialog<UnlockParcelDialog>
    {
        [SerializeField]
        [VerifyNotNull]
        [Header("Buttons")]
        private GameObject unlockButton;

        [SerializeField]
        [VerifyNotNull]
        [Header("Images")]
        private Image image;

        [SerializeField]
        [VerifyNotNull]
        private Image icon;

        [SerializeField]
        [VerifyNotNull]
        [Header("Text")]
        private Text softCurrencyText;

        [SerializeField]
        [VerifyNotNull]
        private Text titleText;

        [SerializeField]
        [VerifyNotNull]
        private Text descriptionText;

        [SerializeField]
        [VerifyNotNull]
        [Header("Sound")]
        private AudioObject purchaseSound;

        [SerializeField]
        [VerifyNotNull]
        [Header("Button State")]
        private Sprite defaultBackground;

        [SerializeField]
        [VerifyNotNull]
        private Sprite disabledBackground;

        // Current parcel.
        private ParcelRecord currentParcel;

        /// <summary>
        /// Linked once in Awake rather than on each show, so repeated Show calls do not stack
        /// handlers.
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();

            // Link the click for the "unlock" button.
            UGUIEventListener.Get(this.unlockButton).onPointerClick += HandleUnlockButtonClickEvent;
        }

        /// <summary>
        /// Shows the dialog and updates its contents based on the paddock parcel the player clicked in.
        /// </summary>
        /// <param name="parcel">The Paddock parcel the player will unlock.</param>
        /// <param name="onHide">Callback for on Hide event of the dialog.</param>
        public void Show(ParcelRecord parcel, Action onHide = null)
        {
            // Stored before showing, because the content refresh reads currentParcel.
            this.currentParcel = parcel;
            base.ShowInternal(onHide);
        }

        protected override void UpdateDataInternal()
        {
            // Get the settings.
            ParcelSettings parcelSettings = currentParcel.Settings;

            // Update the icon image.
            this.image.ApplySprite(parcelSettings.UnlockIcon);

            // Fill it with the data from the parcel.
            string titleText = parcelSettings.TitleLoca.Get();
            string descriptionText = parcelSettings.DescriptionLoca.Get();
            this.descriptionText.text = descriptionText;
            this.titleText.text = titleText;

            int softCurrencyCost = parcelSettings.CoinPrice;
            // "n0" groups thousands with no decimals, e.g. 12500 becomes "12,500" under an English
            // culture.
            this.softCurrencyText.text = softCurrencyCost.ToString("n0");

            // Change the state of the buttons based on the player's funds.
            this.unlockButton.GetComponent<Image>().ApplySprite(LocalPlayer.Instance.CanAfford(softCurrencyCost) ? defaultBackground : disabledBackground);
        }

        private void HandleUnlockButtonClickEvent(GameObject button)
        {
            ParcelSettings parcelSettings = currentParcel.Settings;

            // Remove the coins from the player's credit.
            if (LocalPlayer.Instance.RemoveCredits(parcelSettings.CoinPrice) == true)
            {
                AudioManager.Play(this.purchaseSound);

                // Unlock the parcel.
                currentParcel.Controller.UnlockParcel();

                // Hide the dialog.
                Hide();
            }
        }
    }
}
