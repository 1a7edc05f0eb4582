namespace HorseHotel.UI.Dialogs
{
	using System;
	using elbeRo.AssetVerifier.Attributes;
	using elbeRo.Localization;
	using elbeRo.UI.UGUI;
	using UnityEngine;
	using UnityEngine.UI;
	
	/// <summary>
	/// Message Box Dialogs implementation.
	/// </summary>
	[AddComponentMenu("HorseHotel/UI/Dialogs/UI: MessageBox YesNo Dialog")]
	public class UIMessageBoxYesNoDialog : AbstractDialog<UIMessageBoxYesNoDialog>
	{
		#region Enumerations
		/// <summary>
		/// Flags to define which buttons to show.
		/// </summary>
		[Flags]
		public enum MessageBoxButtons
		{
			/// <summary>
			/// Yes button
			/// </summary>
			Yes = 1,

			/// <summary>
			/// No button
			/// </summary>
			No = 1 << 1
		}
		#endregion

		#region Field Declarations
		/// <summary>
		/// The message text label.
		/// </summary>
		[SerializeField]
		[Header("Dynamic Data")]
		[VerifyNotNull]
		private Text messageText;

		/// <summary>
		/// The headline text.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private Text headlineText;

		/// <summary>
		/// The accept button.
		/// </summary>
		[SerializeField]
		[Header("Buttons")]
		[VerifyNotNull]
		private GameObject acceptButton;

		/// <summary>
		/// The decline button.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private GameObject declineButton;

		/// <summary>
		/// The currently showed localized id during Show.
		/// </summary>
		private string currentLocaId;

		/// <summary>
		/// The currently showed localized headline id during Show.
		/// </summary>
		private string currentHeadlineLocaId;

		/// <summary>
		/// The currently showed buttons during Show.
		/// </summary>
		private MessageBoxButtons currentButtons;

		/// <summary>
		/// The action that should be performed on accept.
		/// </summary>
		private Action currentAccept;

		/// <summary>
		/// The action that should be performed on decline.
		/// </summary>
		private Action currentDecline;
		#endregion

		#region UI Hooks
		/// <summary>
		/// Called when [awake].
		/// </summary>
		protected override void OnAwake()
		{
			base.OnAwake();

			UGUIEventListener.Get(acceptButton).onPointerClick += HandleAcceptButtonClickEvent;
			UGUIEventListener.Get(declineButton).onPointerClick += HandleDeclineButtonClickEvent;
		}
		#endregion

		#region Methods
		#region Public
		/// <summary>
		/// Shows the specified headline and loca identifier.
		/// optional parameter buttons can specify which button should be showed.
		/// optional parameter accept and decline can be used to specify actions.
		/// </summary>
		/// <param name="headlineLocaId">The headline loca identifier.</param>
		/// <param name="locaId">The loca identifier.</param>
		/// <param name="buttons">The buttons.</param>
		/// <param name="accept">The accept action.</param>
		/// <param name="decline">The decline action.</param>
		public void Show(string headlineLocaId, string locaId, MessageBoxButtons buttons = MessageBoxButtons.Yes, Action accept = null, Action decline = null)
		{
			this.currentLocaId = locaId;
			this.currentHeadlineLocaId = headlineLocaId;
			this.currentDecline = decline;
			this.currentAccept = accept;
			this.currentButtons = buttons;

			ShowInternal();
		}
		#endregion

		#region Abstract Dialog Implementation
		/// <summary>
		/// Updates the displayed data.
		/// </summary>
		protected override void UpdateDataInternal()
		{
			// Null or empty ids give an empty label rather than a localizer lookup.
			this.messageText.text = string.IsNullOrEmpty(this.currentLocaId) ? null : Localizer.Get(this.currentLocaId);
			this.headlineText.text = string.IsNullOrEmpty(this.currentHeadlineLocaId) ? null : Localizer.Get(this.currentHeadlineLocaId);

			// The flags are tested on their own, so Yes | No shows both buttons and a value of 0
			// shows neither.
			this.acceptButton.SetActive((this.currentButtons & MessageBoxButtons.Yes) != 0);
			this.declineButton.SetActive((this.currentButtons & MessageBoxButtons.No) != 0);
		}

		/// <summary>
		/// Performs the default action. Declining is preferred over accepting.
		/// </summary>
		protected override void PerformDefaultAction()
		{
			// A back or default action picks No whenever it is offered, even when Yes is offered
			// too, so it never confirms by accident.
			if ((this.currentButtons & MessageBoxButtons.No) != 0)
			{
				HandleDeclineButtonClickEvent(this.declineButton);
			}
			else if ((this.currentButtons & MessageBoxButtons.Yes) != 0)
			{
				HandleAcceptButtonClickEvent(this.acceptButton);
			}
			else
			{
				// With no button flag set, the base default action runs instead.
				base.PerformDefaultAction();
			}
		}
		#endregion

		#region Internal Event Handler
		/// <summary>
		/// Handles the accept button click event.
		/// </summary>
		/// <param name="go">The go.</param>
		private void HandleAcceptButtonClickEvent(GameObject go)
		{
			// The callback runs before Hide, the reverse of the order in UIMessageBoxDialog.
			if (this.currentAccept != null)
			{
				this.currentAccept();
			}

			Hide();
		}

		/// <summary>
		/// Handles the decline button click event.
		/// </summary>
		/// <param name="go">The go.</param>
		private void HandleDeclineButtonClickEvent(GameObject go)
		{
			if (this.currentDecline != null)
			{
				this.currentDecline();
			}

			Hide();
		}
		#endregion
		#endregion
	}
}
