/*
 * Dialog that grants one item and lets the player double it by watching a rewarded video. Show
 * resets the multiplier to 1 and stores the item. Accept adds a copy of the item scaled by the
 * multiplier, plays the collect animation and hides the dialog. The reward button plays a video,
 * sets the multiplier from its result and accepts automatically one second later. While enabled,
 * video availability events show or hide the reward button.
 */
using HorseHotel.Extensions;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Player;
using HorseHotel.Platform.Ads;
using elbeRo.Audio;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Singleton;
using elbeRo.UI.UGUI;
using UnityEngine;
using UnityEngine.UI;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.General;
using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.UI.Dialogs
{
	/// <summary>
	/// UI reward dialog.
	/// </summary>
	[AddComponentMenu("HorseHotel/UI/Dialogs/UI: Reward Dialog")]
	public sealed class UIRewardDialog : AbstractDialog<UIRewardDialog>
	{
		#region Inspector Data

		[SerializeField, VerifyNotNull, Header("Buttons")] private GameObject rewardButton;
		[SerializeField, VerifyNotNull] private GameObject acceptButton;

		[SerializeField, VerifyNotNull, Header("Text and Images")] private Image image;
		[SerializeField, VerifyNotNull] private Text rewardText;
		[SerializeField, VerifyNotNull] private Text nameText;

		[SerializeField, VerifyNotNull, Header("Sound")] private AudioObject purchaseSound;

		#endregion
		#region Private
		
		private ItemSettings currentItem;

		/// <summary>
		/// Multiplier applied to the item count: 1 normally and 2 after a shown video. It is reset
		/// to 1 on every Show.
		/// </summary>
		private int bonus = 1;
		
		#endregion
		#region AbstractMonoBehaviourSingleton Overrides

		protected override void OnAwake()
		{
			base.OnAwake();

			UGUIEventListener.Get(acceptButton).onPointerClick += HandleAcceptButtonClickEvent;
			UGUIEventListener.Get(rewardButton).onPointerClick += HandleRewardButtonClickEvent;
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// The manager's Unity truth test is checked first, so enabling the dialog without an
			// ad manager subscribes nothing.
			if (IronSourceManager.Instance)
			{
				IronSourceManager.Instance.OnRewardedVideoAvailabilityChanged += HandleRewardedVideoAvailableChangedEvent;
			}
		}

		private void OnDisable()
		{
			if (IronSourceManager.Instance)
			{
				IronSourceManager.Instance.OnRewardedVideoAvailabilityChanged -= HandleRewardedVideoAvailableChangedEvent;
			}
		}

		#endregion
		#region Public
		
		public void Show(ItemSettings item)
		{
			bonus = 1;
			currentItem = item;

			ShowInternal();
		}
		
		#endregion
		#region AbstractDialog Overrides
		
		protected override void UpdateDataInternal()
		{
			rewardButton.SetActive(IronSourceManager.Instance.RewardedVideoAvailable);

			// For example, an item with Count 5 shows "x5", and after a shown video "x10".
			rewardText.text = "x" + (bonus * currentItem.Count);

			image.ApplySprite(currentItem.Image);
			
			nameText.text = Localizer.Get(currentItem.Name);
		}

		#endregion
		#region Private & Protected & Event Handlers

		private void HandleAcceptButtonClickEvent(GameObject button)
		{
			// The dialog is locked at once so a repeated click or the timed auto-accept cannot
			// grant the item twice.
			SetInteractable(false);
			var record = new ItemRecord(currentItem);
			// The copy's count is scaled, so the ItemSettings stays unchanged.
			record.Count *= bonus;

			// The item is added only when the player is initialized. The collect animation and
			// Hide still run either way.
			if (LocalPlayer.Instance.IsInitialized)
			{
				LocalPlayer.Instance.Record.AddItem(record);
				LocalPlayer.Instance.OnDailySpin();
			}

			var target = UICanvas.GetTargetPosition(currentItem);
			var count = bonus * currentItem.Count;
			var message = "x" + count + " " + Localizer.Get(currentItem.Name);
			UICanvas.ShowItemCollectMessage(null, message, currentItem.PickSound, null, image.transform.position, target);
			Hide();

			AudioManager.Play(purchaseSound);


		}

		private void HandleRewardButtonClickEvent(GameObject button)
		{
			// The button is hidden and the dialog locked so a second video cannot be requested
			// while one is playing.
			rewardButton.SetActive(false);

			SetInteractable(false);

			IronSourceManager.Instance.ShowRewardedVideo("DefaultRewardedVideo", videoShown =>
                                                    {
                                                        // If the video was shown the bonus becomes 2, so an
                                                        // item with Count 3 shows "x6"; the accept one
                                                        // second later then grants 6. If not, the bonus
                                                        // stays 1 and the base count is granted.
                                                        bonus = videoShown ? 2 : 1;
                                                        rewardText.text = "x" + bonus * currentItem.Count;
                                                        Coroutine.WaitForSeconds(1, () => HandleAcceptButtonClickEvent(acceptButton));
                                                    });
		}

		protected override void PerformDefaultAction()
		{
			// The default action simulates a click on accept, and Escape calls it, so backing out
			// still grants the base reward.
			UGUIEventListener.Get(acceptButton).OnPointerClick();
		}

		protected override void HandleEscapeEvent()
		{
			PerformDefaultAction();
		}

		private void HandleRewardedVideoAvailableChangedEvent(bool available)
		{
			// The button follows the ad manager's current availability value rather than the event
			// argument.
			rewardButton.SetActive(IronSourceManager.Instance.RewardedVideoAvailable);
		}
		#endregion
	}
}
