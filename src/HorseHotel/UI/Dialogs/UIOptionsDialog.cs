/*
 * Settings dialog that ties two sliders to the music and sound-effect volume categories of the
 * AudioManager and offers restore-purchases, legal-link and sign-out buttons. OnAwake wires every
 * listener once. Show picks the restore button's visibility by platform before showing.
 * UpdateDataInternal refreshes the version label, moves the sliders to the stored volumes and
 * shows sign-out only while the achievements service reports a login. Slider changes are written
 * straight back to the AudioManager, so there is no separate save step.
 */
using HorseHotel.Platform.Social.Achievements;
using HorseHotel.Platform.IAP;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Platform;
using elbeRo.Singleton;
using elbeRo.UI.UGUI;
using UnityEngine;
using UnityEngine.UI;
using elbeRo.AssetVerifier.Attributes;

namespace HorseHotel.UI.Dialogs
{
	/// <summary>
	/// UI options dialog.
	/// </summary>
	[AddComponentMenu("HorseHotel/UI/Dialogs/UI: Options Dialog")]
	public sealed class UIOptionsDialog : AbstractDialog<UIOptionsDialog>
	{
		#region Inspector Data

		[SerializeField, VerifyNotNull] private Slider musicSlider;
		[SerializeField, VerifyNotNull] private Slider sfxSlider;
		[SerializeField, VerifyNotNull] private GameObject restoreButton;
		[SerializeField, VerifyNotNull] private GameObject logOutButton;
		[SerializeField, VerifyNotNull] private GameObject legalButton;
		[SerializeField, VerifyNotNull] private GridLayoutGroup grid;
		[SerializeField, VerifyNotNullOrEmpty] private string germanLegalLink;
		[SerializeField, VerifyNotNullOrEmpty] private string englishLegalLink;
		[SerializeField, VerifyNotNull] private Text versionText;

		#endregion
		#region AbstractMonoBehaviourSingleton Overrides
		
		protected override void OnAwake()
		{
			base.OnAwake();
			
			// The lambdas drop the slider value and the handlers read slider.value again. Setting
			// slider.value in UpdateDataInternal also fires these listeners, which writes the same
			// volume back.
			musicSlider.onValueChanged.AddListener(a => HandleMusicSliderChangedEvent());
			sfxSlider.onValueChanged.AddListener(a => HandleSfxSliderChangedEvent());

			UGUIEventListener.Get(restoreButton).onPointerClick += HandleRestoreButtonClickEvent;
			UGUIEventListener.Get(legalButton).onPointerClick += HandleLegalButtonClickEvent;
			UGUIEventListener.Get(logOutButton).onPointerClick += HandleLogOutButtonClickEvent;
			
			// Both start hidden, and no code in this class activates them again.
			versionText.gameObject.SetActive(false);
			legalButton.gameObject.SetActive(false);
		}

		#endregion
		#region Public
		
		public void Show()
		{
			// Restoring purchases is offered only on the iPhone player. Every other platform hides
			// the button each time the dialog is shown.
			restoreButton.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
			ShowInternal();
		}

		#endregion
		#region Private & Protected
		
		protected override void UpdateDataInternal()
		{
			// A missing "gitShortCommit" setting gives an empty string, so the label reads as the
			// bundle version followed by empty parentheses.
			var commit = RuntimePlayerSettings.Get("gitShortCommit", string.Empty);
			versionText.text = string.Concat(RuntimePlayerSettings.BundleVersion, " (", commit, ")");
			
			musicSlider.value = AudioManager.GetVolume(AudioManager.musicCategoryId);
			sfxSlider.value = AudioManager.GetVolume(AudioManager.sfxCategoryId);

			var achievementsManager = AchievementsManager.Instance;
			var isAuthenticated = achievementsManager.IsAuthenticated;
			// This runs on every data refresh, so the button follows the current login state
			// rather than the state at wake.
			logOutButton.SetActive(isAuthenticated);
		}

		private void HandleLogOutButtonClickEvent(GameObject button)
		{
			var achievementsManager = AchievementsManager.Instance;
			if (achievementsManager.IsAuthenticated)
			{
				GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
			
				// Clearing the stored flag stops Google Play from signing in automatically on the
				// next start after an explicit sign-out.
				PlayerPrefsManager.SetBool("GooglePlay.LogInAutomatically", false);

				// The button is hidden right away because nothing here refreshes the dialog after
				// signing out.
				logOutButton.SetActive(false);
			}
		}

		private void HandleMusicSliderChangedEvent()
		{
			AudioManager.SetVolume(AudioManager.musicCategoryId, musicSlider.value);
		}

		private void HandleSfxSliderChangedEvent()
		{
			AudioManager.SetVolume(AudioManager.sfxCategoryId, sfxSlider.value);
		}

		private void HandleRestoreButtonClickEvent(GameObject button)
		{
			var iapManager = IAPManager.Instance;
			iapManager.RestoreTransactions();
		}

		private void HandleLegalButtonClickEvent(GameObject button)
		{
			// This is a case-insensitive substring test on the current language name. Any language
			// not containing "German" gets the English link.
			if (Localizer.CurrentLanguage.ContainsIgnoreCase("German"))
			{
				Application.OpenURL(germanLegalLink);
			}
			else
			{
				Application.OpenURL(englishLegalLink);
			}
		}

		#endregion

	}
}
