namespace HorseHotel.UI.Dialogs
{
	using System;
	using GameLogic;
	using GameLogic.Missions;
	using elbeRo.Audio;
	using elbeRo.AssetVerifier.Attributes;
	using elbeRo.Localization;
	using elbeRo.UI.UGUI;
	using elbeRo.Extensions;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Mission start dialog implementation.
	/// </summary>
	[AddComponentMenu("HorseHotel/UI/Dialogs/UI: MissionStart Dialog")]
	public sealed class UIMissionStartDialog : AbstractDialog<UIMissionStartDialog>
	{
		#region Field Declarations
		/// <summary>
		/// The horse portrait.
		/// </summary>
		[SerializeField]
		[Header("Dynamic Data")]
		[VerifyNotNull]
		private Image horsePortrait;

		/// <summary>
		/// The briefing text label.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private Text briefingTextLabel;

		/// <summary>
		/// The owner portrait.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private Image ownerPortrait;
		
		/// <summary>
		/// The accept button.
		/// </summary>
		[SerializeField]
		[Header("Buttons")]
		[VerifyNotNull]
		private GameObject acceptButton;

		/// <summary>
		/// The skip button.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private GameObject skipButton;

		[SerializeField]
		[VerifyNotNull]
		[Header("Sound")]
		private AudioObject missionAcceptedSound;

		/// <summary>
		/// The currently accepting mission.
		/// </summary>
		private MissionRecord currentMission;

		/// <summary>
		/// The action that will be invoked when the mission was accepted or skipped.
		/// </summary>
		private Action<bool> onAccepted;
		#endregion

		#region UI Hooks
		/// <summary>
		/// Called when [awake].
		/// </summary>
		protected override void OnAwake()
		{
			base.OnAwake();

			// Plain assignment replaces any handler already on these listeners, unlike the += used
			// in the other dialogs.
			UGUIEventListener.Get(acceptButton).onPointerClick = this.HandleAcceptButtonClickEvent;
			UGUIEventListener.Get(skipButton).onPointerClick = this.HandleSkipButtonClickEvent;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows the specified mission record and callback that will be invoked when the mission was accepted or skipped.
		/// </summary>
		/// <param name="missionRecord">The mission record.</param>
		/// <param name="onAccepted">The on accepted callback.</param>
		public void Show(MissionRecord missionRecord, Action<bool> onAccepted)
		{
			this.currentMission = missionRecord;
			this.onAccepted = onAccepted;

			ShowInternal();
		}

		/// <summary>
		/// Updates the displayed data.
		/// </summary>
		protected override void UpdateDataInternal()
		{
			this.briefingTextLabel.text = this.currentMission.GetLocalizedBriefing();
			this.horsePortrait.ApplySprite(this.currentMission.Horse.Settings.PortraitImage);
			this.ownerPortrait.ApplySprite(this.currentMission.Owner.Settings.Portrait);
			// The skip button is checked for null here, but PerformDefaultAction and
			// HandleEscapeEvent use it without a check.
			if (this.skipButton)
			{
				this.skipButton.SetActive(this.currentMission.Settings.CanBeSkipped);
			}
		}

		/// <summary>
		/// Performs the default action: skips the mission if possible, otherwise accepts it.
		/// </summary>
		protected override void PerformDefaultAction()
		{
			// The guard stops a second default action from firing while the dialog is already
			// hiding.
			if (!IsHiding)
			{
				if (this.currentMission.Settings.CanBeSkipped)
				{
					// Skipping is simulated through the button's listener, so the same path runs
					// as for a real click.
					UGUIEventListener.Get(this.skipButton).OnPointerClick(null);
				}
				else
				{
					UGUIEventListener.Get(this.acceptButton).OnPointerClick(null);
				}
			}
		}

		/// <summary>
		/// Accepts or denies the mission, hides this dialog and invokes the on accepted callback.
		/// </summary>
		/// <param name="accept">If set to <c>true</c> accept.</param>
		private void AcceptOrDenyMission(bool accept)
		{
			// The sound and the callback wait until the dialog has finished hiding.
			Hide(() =>
			{
				if (accept)
				{
					AudioManager.Play(this.missionAcceptedSound);
				}
				if (this.onAccepted != null)
				{
					this.onAccepted(accept);
				}
			});
		}

		/// <summary>
		/// Handles the accept button click event.
		/// </summary>
		/// <param name="go">The go.</param>
		private void HandleAcceptButtonClickEvent(GameObject go)
		{
			AcceptOrDenyMission(true);
		}

		/// <summary>
		/// Handles the skip button click event.
		/// </summary>
		/// <param name="go">The go.</param>
		private void HandleSkipButtonClickEvent(GameObject go)
		{
			AcceptOrDenyMission(false);
		}

		/// <summary>
		/// Handles the escape event.
		/// Since this event will be performed when the back button is being pressed, we have to check which button is interactable, and emulate a button click.
		/// </summary>
		protected override void HandleEscapeEvent()
		{
			// Unlike PerformDefaultAction, there is no IsHiding check here, so pressing back twice
			// can run AcceptOrDenyMission twice.
			if (this.currentMission.Settings.CanBeSkipped)
			{
				UGUIEventListener.Get(this.skipButton).OnPointerClick(null);
			}
			else
			{
				UGUIEventListener.Get(this.acceptButton).OnPointerClick(null);
			}
		}
		#endregion
	}
}
