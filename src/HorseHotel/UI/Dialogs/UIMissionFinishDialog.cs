namespace HorseHotel.UI.Dialogs
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using GameLogic;
	using GameLogic.Horses;
	using GameLogic.Missions;
	using GameLogic.Player;
	using Platform.Ads;
	using Extensions;
	using elbeRo.Audio;
	using elbeRo.AssetVerifier.Attributes;
	using elbeRo.UI.UGUI;
	using elbeRo.Localization;
	using elbeRo.Extensions;
	using elbeRo.Utilities;
	using UI.Menus.UIHUDMenu;
	using UI.Menus;
	using elbeRo.Singleton;
	using elbeRo.Pooling;
	using UnityEngine;
	using UnityEngine.UI;
	using Coroutine = elbeRo.General.Coroutine;

	/// <summary>
	/// Mission finish dialog implementation.
	/// </summary>
	[AddComponentMenu("HorseHotel/UI/Dialogs/UI: MissionFinish Dialog")]
	public sealed class UIMissionFinishDialog : AbstractDialog<UIMissionFinishDialog>
	{
		#region Field Declarations
		/// <summary>
		/// The bonus button.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private GameObject bonusButton;

		/// <summary>
		/// The horse portrait.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		[Header("Dynamic Data")]
		private Image horsePortrait;

		/// <summary>
		/// The debriefing text label.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private Text debriefingTextLabel;

		/// <summary>
		/// The owner portrait.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private Image ownerPortrait;

		/// <summary>
		/// The reward credits text.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private Text rewardCreditsText;

		/// <summary>
		/// The coin image.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private Image coinImage;

		/// <summary>
		/// The reward sound.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		[Header("Sound")]
		private AudioObject rewardSound;

		/// <summary>
		/// The single reward sound.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private AudioObject singleRewardSound;

		/// <summary>
		/// The mission finished sound.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private AudioObject missionFinishedSound;

		/// <summary>
		/// The popin sound.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private AudioObject popinSound;

		/// <summary>
		/// The satisfaction icons.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private GameObject[] satisfactionIcons;

		/// <summary>
		/// The effect prefab to spawn along with the satisfaction icons.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private GameObject effect;

		/// <summary>
		/// The coin sound.
		/// </summary>
		[SerializeField]
		[VerifyNotNull]
		private AudioObject coinSound;

		/// <summary>
		/// The list for used tween instances.
		/// </summary>
		private List<AbstractGoTween> tweenInstances = new List<AbstractGoTween>();

		/// <summary>
		/// The currently finished mission.
		/// </summary>
		private MissionRecord currentMission;

		/// <summary>
		/// The reward coroutine.
		/// </summary>
		private Coroutine rewardCoroutine;
		#endregion

		#region UI Hooks
		/// <summary>
		/// Called when [awake].
		/// </summary>
		protected override void OnAwake()
		{
			base.OnAwake();

			UGUIEventListener.Get(bonusButton).onPointerClick += HandleBonusButtonClickEvent;
		}

		/// <summary>
		/// Called when [enable].
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();

			// The manager may be absent, so every subscription is guarded. OnDisable removes the
			// handler under the same check.
			if (IronSourceManager.Instance)
			{
				IronSourceManager.Instance.OnRewardedVideoAvailabilityChanged += HandleRewardedVideoAvailableChangedEvent;
			}

			for (int index = 0; index < satisfactionIcons.Length; index++)
			{
				satisfactionIcons[index].SetActive(false);
			}
		}

		/// <summary>
		/// Called when [disable].
		/// </summary>
		void OnDisable()
		{
			if (IronSourceManager.Instance)
			{
				IronSourceManager.Instance.OnRewardedVideoAvailabilityChanged -= HandleRewardedVideoAvailableChangedEvent;
			}

			// Stopping the count-up here keeps it from writing to the label or playing sounds once
			// the dialog is off.
			if (this.rewardCoroutine != null)
			{
				this.rewardCoroutine.KillCoroutine();
				this.rewardCoroutine = null;
			}

			// The label is reset so the next Show starts its count-up from zero.
			this.rewardCreditsText.text = 0.ToCredits();

			int tweenCount = this.tweenInstances.Count;
			for (int index = 0; index < tweenCount; index++)
			{
				// All tweens from PopInGameObject are destroyed, including the endless ping-pong
				// rotations that would otherwise outlive the dialog.
				this.tweenInstances[index].destroy();
			}

			this.tweenInstances.Clear();
		}
		#endregion
		#region Methods
		/// <summary>
		/// Shows the specified mission record and a callback that will be invoked when the dialog is hiding again.
		/// </summary>
		/// <param name="missionRecord">The mission record.</param>
		/// <param name="onHide">The callback on hide.</param>
		public void Show(MissionRecord missionRecord, Action onHide)
		{
			AudioManager.Play(this.missionFinishedSound);

			this.currentMission = missionRecord;
			this.rewardCreditsText.text = 0.ToCredits();
			// rewardCoroutine stays non-null until the count-up ends, and PerformDefaultAction is
			// ignored while it is set.
			this.rewardCoroutine = Coroutine.Create(ScoreRoutine(missionRecord));

			ShowInternal(onHide);
		}

		/// <summary>
		/// Updates the displayed data.
		/// </summary>
		protected override void UpdateDataInternal()
		{
			// This reads IronSourceManager.Instance with no null check, unlike OnEnable.
			bonusButton.SetActive(IronSourceManager.Instance.RewardedVideoAvailable);
			this.debriefingTextLabel.text = this.currentMission.GetLocalizedDebriefing(GetMissionSuccess());
			this.horsePortrait.ApplySprite(this.currentMission.Horse.Settings.PortraitImage);
			this.ownerPortrait.ApplySprite(this.currentMission.Owner.Settings.Portrait);
		}

		/// <summary>
		/// Gets the mission success that will be used to grab the correct debriefing text.
		/// </summary>
		/// <returns>The mission success.</returns>
		private int GetMissionSuccess()
		{
			// Maps the mean attribute value (0..100) onto an index from 0 to 4. For example, a
			// mean of 60 gives (int)(0.6 * 4) = 2; only a mean of exactly 100 reaches 4.
			HorseRecord horse = currentMission.Horse;
			float attributeSum = 0f;
			Array attributes = Enum.GetValues(typeof(HorseAttributeType));

			for (int index = 0; index < attributes.Length; index++)
			{
				HorseAttributeType attribute = (HorseAttributeType)attributes.GetValue(index);
				attributeSum += horse.Attributes.GetAttribute(attribute).Value;
			}

			return (int)(attributeSum / (100f * attributes.Length) * 4f);
		}

		/// <summary>
		/// Performs the default action of this dialog.
		/// </summary>
		protected override void PerformDefaultAction()
		{
			// The reward cannot be collected while the first count-up is still running.
			if (this.rewardCoroutine != null)
			{
				return;
			}

			// Interaction is turned off so that repeated clicks cannot start the collect animation
			// twice.
			SetInteractable(false);

			Vector3 startPosition = this.coinImage.transform.position;
			Vector3 endPosition = AbstractMenuSingleton<UIHUDMenu>.Instance.CoinsDisplay.position;

			int creditsAmount = this.currentMission.GetReward();
			// If the label does not parse as an int, TryParse sets fromValue to 0 and not to the
			// reward, so the countdown starts from 0.
			int fromValue = creditsAmount;
			int.TryParse(this.rewardCreditsText.text, out fromValue);

			Coroutine rewardAnimationCoroutine = Coroutine.Create(UICanvas.ShowItemsCollectMessage(this.coinImage.sprite, creditsAmount, null, this.singleRewardSound, startPosition, endPosition, 0.2f,
				() => AbstractMenuSingleton<UIHUDMenu>.Instance.HighlightCoinDisplay(), () => base.PerformDefaultAction()));

			// The label counts back down to 0 while the coins fly to the HUD display.
			CounterUtility.StartCountUpTime(fromValue, 0, 1f, 0f, (int value) =>
			{
				this.rewardCreditsText.text = value.ToCredits();
			}
			, null, () =>
			{
				// When the countdown ends first, the coin animation is cut short and the dialog
				// closes there. Otherwise the animation's own completion closes it.
				if (rewardAnimationCoroutine.IsRunning)
				{
					rewardAnimationCoroutine.KillCoroutine();
					base.PerformDefaultAction();
				}
			});

			AudioManager.Play(this.rewardSound);
		}
		/// <summary>
		/// Handles the bonus button click event.
		/// </summary>
		/// <param name="button">The button.</param>
		private void HandleBonusButtonClickEvent(GameObject button)
		{
			IronSourceManager.Instance.ShowRewardedVideo("DefaultRewardedVideo", (bool videoShown) =>
			{
				// A count-up still running is stopped, so the reward is collected and its label kept.
				if (this.rewardCoroutine != null)
				{
					this.rewardCoroutine.KillCoroutine();
					this.rewardCoroutine = null;
				}
				// A shown video doubles the reward. If it is not shown, the multiplier resets to 1
				// and the reward is still collected at once.
				this.currentMission.BonusMultiplier = videoShown ? 2f : 1f;
				LocalPlayer.Instance.WatchedRewardedVideo = videoShown;
				rewardCreditsText.text = this.currentMission.GetReward().ToCredits();
				this.PerformDefaultAction();
			});
		}

		/// <summary>
		/// Handles the rewarded video available changed event.
		/// </summary>
		/// <param name="available">If set to <c>true</c> available.</param>
		private void HandleRewardedVideoAvailableChangedEvent(bool available)
		{
			bonusButton.SetActive(IronSourceManager.Instance.RewardedVideoAvailable);
		}

		/// <summary>
		/// Counts the reward credits up after a short delay.
		/// </summary>
		/// <param name="mission">The mission.</param>
		/// <returns>The routine.</returns>
		private IEnumerator ScoreRoutine(MissionRecord mission)
		{
			// The short delay lets the dialog start appearing before the count-up begins.
			yield return new WaitForSeconds(0.25f);
			int creditsAmount = mission.GetReward();

			// The count-up replaces this routine as rewardCoroutine, so killing it stops the count.
			this.rewardCoroutine = CounterUtility.StartCountUpTime(0, creditsAmount, 1f, 0f, (int currentValue) =>
				{
					this.rewardCreditsText.text = currentValue.ToCredits();
					// The coin sound plays on every counter step.
					AudioManager.Play(this.coinSound);
				}
			, null, () =>
			{
				// Clearing this marks the count-up as done and unblocks PerformDefaultAction.
				this.rewardCoroutine = null;
			});
		}

		/// <summary>
		/// Help routine to spawn satisfaction icon with optional effect.
		/// </summary>
		/// <param name="go">The go.</param>
		/// <param name="animated">If set to <c>true</c> animated.</param>
		/// <param name="effectPrefab">The effect prefab.</param>
		/// <param name="sound">The sound.</param>
		/// <param name="onComplete">The on complete callback.</param>
		private void PopInGameObject(GameObject go, bool animated = true, GameObject effectPrefab = null, AudioObject sound = null, Action onComplete = null)
		{
			// Old tweens on this transform are killed first, so popping in the same object again
			// does not fight a running tween.
			Go.killAllTweensWithTarget(go.transform);

			go.SetActive(true);
			CanvasGroup cg = go.GetComponent<CanvasGroup>();

			if (cg)
			{
				cg.alpha = 0f;
				this.tweenInstances.Add(Go.to(cg, 0.5f, new GoTweenConfig().floatProp("alpha", 1f).onComplete((t) => { this.tweenInstances.Remove(t); })));
			}

			// The object scales down from five times its size to its normal scale. It uses
			// time-scale-independent updates so it still runs while the game is paused.
			this.tweenInstances.Add(Go.from(go.transform, 0.5f, new GoTweenConfig().scale(go.transform.localScale * 5f).setEaseType(GoEaseType.QuadIn).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate).onComplete(goTween =>
			{
				this.tweenInstances.Remove(goTween);
				AudioManager.Play(sound);

				if (effectPrefab)
				{
					GameObject effect = GameObjectPool.Instantiate(effectPrefab, transform);
					effect.transform.position = go.transform.position;
					effect.transform.rotation = go.transform.rotation;
				}

				this.tweenInstances.Add(Go.to(go.transform, 0.1f, new GoTweenConfig().shake(Vector3.forward * 15f, GoShakeType.Eulers).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate).onComplete(shakeTween =>
				{
					this.tweenInstances.Remove(shakeTween);

					if (animated)
					{
						// setIterations(-1) loops without end, with a random start delay of 0 to 1
						// s so icons do not sway in step. Only OnDisable ends this tween.
						this.tweenInstances.Add(Go.to(go.transform, 1f, new GoTweenConfig().localRotation(Vector3.forward * 15f).setDelay(UnityEngine.Random.Range(0f, 1f)).setIterations(-1, GoLoopType.PingPong).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate).setEaseType(GoEaseType.QuadInOut)));
					}
				})));

				if (onComplete != null)
				{
					onComplete();
				}
			})));
		}
		#endregion
	}
}
