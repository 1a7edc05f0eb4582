namespace HorseHotel.UI.Dialogs
{
	using System;
	using System.Collections.Generic;
	using elbeRo.AssetVerifier.Attributes;
	using elbeRo.Localization;
	using elbeRo.Pooling;
	using elbeRo.UI.UGUI;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Message box dialog implementation. Creates one button per provided button callback.
	/// </summary>
	[AddComponentMenu("HorseHotel/UI/Dialogs/UI: MessageBox Dialog")]
	public class UIMessageBoxDialog : AbstractDialog<UIMessageBoxDialog>
	{
		#region Field Declarations
		/// <summary>
		/// The headline text.
		/// </summary>
		[SerializeField]
		[Header("Dynamic Data")]
		[VerifyNotNull]
		private Text headlineText;

		/// <summary>
		/// The message text.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private Text messageText;

		/// <summary>
		/// The button prefab.
		/// </summary>
		[SerializeField]
		[Tooltip("The button prefab")]
		[VerifyNotNull]
		private GameObject buttonPrefab;

		/// <summary>
		/// The button layout group the buttons will be placed in.
		/// </summary>
		[SerializeField]
		[Tooltip("the grid which will be used to display all buttons")]
		[VerifyNotNull]
		private LayoutGroup buttonLayoutGroup;

		/// <summary>
		/// Dictionary of button instance -> callback.
		/// </summary>
		private Dictionary<GameObject, Action> buttonInstances = new Dictionary<GameObject, Action>();

		/// <summary>
		/// The current buttons provided by the show method.
		/// </summary>
		private ButtonCallback[] currentButtons;

		/// <summary>
		/// The current headline localization identifier provided by the show method.
		/// </summary>
		private string currentHeadlineLocaId;

		/// <summary>
		/// The current text localization identifier provided by the show method.
		/// </summary>
		private string currentTextLocaId;
		#endregion

		#region UI Hooks
		/// <summary>
		/// Called when [awake].
		/// </summary>
		protected override void OnAwake()
		{
			base.OnAwake();

			// The prefab stays inactive as a template; each pooled copy is activated in
			// UpdateDataInternal, so the prefab never shows as a button of its own.
			buttonPrefab.SetActive(false);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows the specified headline and text with the given list of buttons.
		/// </summary>
		/// <param name="headlineLocaId">The headline loca identifier.</param>
		/// <param name="textLocaId">The text loca identifier.</param>
		/// <param name="buttons">The buttons.</param>
		public void Show(string headlineLocaId, string textLocaId, params ButtonCallback[] buttons)
		{
			// Only stored here; the buttons are built later in UpdateDataInternal, which
			// ShowInternal is expected to trigger. A null array from a direct call would fail at
			// Length there, while an empty params list yields a box with no buttons.
			this.currentButtons = buttons;
			this.currentHeadlineLocaId = headlineLocaId;
			this.currentTextLocaId = textLocaId;

			ShowInternal();
		}

		/// <summary>
		/// Updates the displayed data.
		/// </summary>
		protected override void UpdateDataInternal()
		{
			// Buttons from the previous Show go back to the pool first, so reusing the dialog
			// never stacks old buttons on top of new ones.
			CleanUp();

			if (buttonPrefab)
			{
				int buttonLength = this.currentButtons.Length;

				for (int buttonIndex = 0; buttonIndex < buttonLength; buttonIndex++)
				{
					ButtonCallback button = this.currentButtons[buttonIndex];
					// Falls back to this dialog's own transform when no layout group is assigned.
					GameObject buttonInstance = GameObjectPool.Instantiate(buttonPrefab, this.buttonLayoutGroup ? this.buttonLayoutGroup.transform : transform);
					buttonInstance.SetActive(true);

					Text buttonText = buttonInstance.GetComponentInChildren<Text>();

					if (buttonText)
					{
						buttonText.text = Localizer.Get(button.Label);
					}

					UGUIEventListener buttonEventListener = UGUIEventListener.Get(buttonInstance);
					// The handler is added on each build; CleanUp removes it before the instance goes
					// back to the pool, so a reused button runs it once per click.
					buttonEventListener.onPointerClick += HandleButtonClickedEvent;
					buttonEventListener.Interactable = true;

					// The clicked GameObject is the key that HandleButtonClickedEvent uses to find
					// the callback; a null callback gives a button that only closes the box.
					this.buttonInstances[buttonInstance] = button.Callback;
				}
			}

			this.headlineText.text = Localizer.Get(this.currentHeadlineLocaId);
			this.messageText.text = Localizer.Get(this.currentTextLocaId);
		}

		/// <summary>
		/// Handles the button clicked event.
		/// </summary>
		/// <param name="go">The go.</param>
		private void HandleButtonClickedEvent(GameObject go)
		{
			// The dialog hides before the callback runs, so a callback that opens another dialog
			// does so after this one has started hiding.
			Hide();
			Action callback;
			if (this.buttonInstances.TryGetValue(go, out callback) && callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// Cleans up all button instances.
		/// </summary>
		private void CleanUp()
		{
			// Instances go back to the pool before the map is cleared; clearing first would leave
			// them alive and untracked.
			foreach (KeyValuePair<GameObject, Action> keyValuePair in this.buttonInstances)
			{
				UGUIEventListener.Get(keyValuePair.Key).onPointerClick -= HandleButtonClickedEvent;
				GameObjectPool.ReturnToPool(keyValuePair.Key);
			}

			this.buttonInstances.Clear();
		}
		#endregion

		/// <summary>
		/// Button callback implementation.
		/// </summary>
		public class ButtonCallback
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="ButtonCallback"/> class.
			/// </summary>
			/// <param name="label">The label.</param>
			/// <param name="callback">The callback.</param>
			public ButtonCallback(string label, Action callback)
			{
				this.Label = label;
				this.Callback = callback;
			}

			/// <summary>
			/// Gets or sets the label.
			/// </summary>
			/// <value>The label.</value>
			public String Label { get; private set; }

			/// <summary>
			/// Gets or sets the callback.
			/// </summary>
			/// <value>The callback.</value>
			public Action Callback { get; private set; }
		}
	}
}
