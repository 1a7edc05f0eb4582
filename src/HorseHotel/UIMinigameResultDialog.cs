namespace HorseHotel
{
	using elbeRo.AssetVerifier.Attributes;
	using elbeRo.General;
	using elbeRo.Localization;
	using elbeRo.Extensions;
	using elbeRo.UI.Animations;
	using UnityEngine;
	using UnityEngine.UI;
	using GameLogic;
	using GameLogic.Horses;
	using UI.Dialogs;
	using UI;
	using Coroutine = elbeRo.General.Coroutine;

	/// <summary>
	/// Minigame result dialog implementation.
	/// </summary>
	public sealed class UIMinigameResultDialog : AbstractDialog<UIMinigameResultDialog>
	{
		#region Field Declarations
        /// <summary>
        /// The icon of the horse attribute that will be increased.
        /// </summary>
        [SerializeField]
		[VerifyNotNull]
		private Image icon;

		/// <summary>
		/// The progress bar image used to displayed the attribute value.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private Image progressBar;

		/// <summary>
		/// The energy bar renderer used for the energy attribute.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private UIEnergyBarRenderer energyBar;

		/// <summary>
		/// The energy container.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private GameObject energyContainer;

		/// <summary>
		/// The attribute container.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private GameObject attributeContainer;

		/// <summary>
		/// The delay in seconds between ending the tween and hiding the dialog again.
		/// </summary>
		[SerializeField]
		private float endDelay;

		[SerializeField]
		private Text description;

		[SerializeField]
		private GoEaseType easeType;

		/// <summary>
		/// The type of the current horse attribute that was applied.
		/// </summary>
		private HorseAttributeType currentType;

		/// <summary>
		/// The current value of the horse attribute.
		/// </summary>
		private float currentValue;

		/// <summary>
		/// The current horse.
		/// </summary>
		private HorseRecord currentHorse;

        /// <summary>
        /// The duration of the tween.
        /// </summary>
        private float duration;
        #endregion

		#region Methods
		/// <summary>
		/// Shows the specified current horse, the horse attribute and the range of current and end values.
		/// Optional parameter duration to modify how long the tween will take.
		/// </summary>
		/// <param name="currentHorse">The current horse.</param>
		/// <param name="currentType">Type of the current.</param>
		/// <param name="from">From.</param>
		/// <param name="to">To.</param>
		/// <param name="duration">The duration.</param>
		public void Show(HorseRecord currentHorse, HorseAttributeType currentType, int from, int to, float duration = 1f)
        {
            SetupCurrentValues(currentHorse, currentType, duration);

            // Attribute values are read as 0..100 and mapped to a 0..1 fill, e.g. from 40 and to
            // 75 fill 0.4 and 0.75.
            currentValue = from / 100f;
            float endValue = to / 100f;
            progressBar.fillAmount = currentValue;
            
            energyBar.SetEnergyLevel(currentValue);
			SetDescriptionText(from, to);

            // The tween starts only in the callback passed to ShowInternal, so the bar animates
            // once the dialog is shown and it then hides itself.
            ShowInternal(null, () => StartIncrementTween(endValue));
        }

		private void SetDescriptionText(int from, int to)
		{
			string descriptionText = string.Empty;
			// The wording follows the direction of the change; equal values pick the unaffected
			// text.
			if (from < to)
			{
				descriptionText = Localizer.Get("MinigameResult.Increased.Attribute");
			}
			else if (from > to)
			{
				descriptionText = Localizer.Get("MinigameResult.Decreased.Attribute");
			}
			else
			{
				descriptionText = Localizer.Get("MinigameResult.Unaffected.Attribute");
			}
			// The attribute name comes from the key "HorseFolder.Attribute." plus the enum name,
			// so each attribute needs such an entry.
			descriptionText = descriptionText.Substitute("ATTRIBUTE", Localizer.Get("HorseFolder.Attribute." + currentType.ToString()));
			description.text = descriptionText;
		}

		public void SetupCurrentValues(HorseRecord currentHorse, HorseAttributeType currentType, float duration)
        {
            this.currentType = currentType;
            this.currentHorse = currentHorse;
            this.duration = duration;
            icon.sprite = GameSettings.GetIconForHorseAttribute(currentType);
            progressBar.color = GameSettings.GetColorForHorseAttribute(currentType);
            // Energy uses its own bar, so exactly one of the two containers is active.
            ToggleEnergyContainer();
        }

        /// <summary>
        /// Starts the increment tween.
        /// </summary>
        /// <param name="endValue">The end value.</param>
        private void StartIncrementTween(float endValue)
		{
			if (currentType == HorseAttributeType.Energy)
			{
				// Energy runs its tween through the energy bar renderer, which also applies
				// endDelay before hiding.
				energyBar.SetTween(currentValue, endValue, duration, endDelay, () => Hide());
			}
			else
			{
				// Other attributes tween the image's fillAmount, then wait endDelay seconds and
				// hide.
				Go.to(progressBar, duration, new GoTweenConfig().setEaseType(easeType).floatProp("fillAmount", endValue).onComplete((t) =>
				{
					Coroutine.WaitForSeconds(endDelay, () => Hide());
				}));
			}
		}

		/// <summary>
		/// Toggles the energy container.
		/// </summary>
		private void ToggleEnergyContainer()
		{
			bool isEnergy = currentType == HorseAttributeType.Energy;
			energyContainer.SetActive(isEnergy);
			attributeContainer.SetActive(!isEnergy);
		}
		#endregion

		/// <summary>
		/// Updates the displayed data.
		/// </summary>
		protected override void UpdateDataInternal() { }
	}
}
