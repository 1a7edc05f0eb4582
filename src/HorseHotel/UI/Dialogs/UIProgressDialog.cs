/*
 * Modal progress dialog with an optional icon and a fill bar read from a caller-supplied getter.
 * Show stores all parameters and then shows the dialog. Update polls the getter every frame while
 * one is set. Hide clears the getter so polling stops. The optional close button runs the caller's
 * callback after the base close handling, and the default action is disabled so the dialog cannot
 * be dismissed that way.
 */
using System;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.UI.UGUI;
using UnityEngine;
using UnityEngine.UI;

namespace HorseHotel.UI.Dialogs
{
	/// <summary>
	/// UI progress dialog.
	/// </summary>
	[AddComponentMenu("HorseHotel/UI/Dialogs/UI: ProgressDialog")]
	public sealed class UIProgressDialog : AbstractDialog<UIProgressDialog>
	{
		#region Inspector Data
		
		[SerializeField, VerifyNotNull] private Image image;
		[SerializeField, VerifyNotNull] private Image progressBar;

		#endregion
		#region Private
		
		private Func<float> progressGetter;
		private Sprite currentIcon;
		private bool showBackButton;
		private bool hideMenu;
		private Action backButtonCallback;

		#endregion
		#region Public Properties

		/// <summary>
		/// Set on each Show call, so every caller decides whether the current menu is hidden behind
		/// this dialog.
		/// </summary>
		public override bool HideCurrentMenu
		{
			get { return hideMenu; }
			set { hideMenu = value; }
		}

		#endregion
		#region AbstractDialog Overrides

		protected override void Update()
		{
			base.Update();

			if (progressGetter != null)
			{
				progressBar.fillAmount = progressGetter();
			}
		}

		protected override void PerformDefaultAction()
		{
			// Do nothing
		}

		#endregion
		#region Public
		
		public void Show(Sprite icon, Func<float> progressGetter, bool hideMenu = false, bool showBackButton = false, Action backButtonCallback = null)
		{
			this.progressGetter = progressGetter;
			this.currentIcon = icon;
			this.showBackButton = showBackButton;
			this.backButtonCallback = backButtonCallback;
			this.hideMenu = hideMenu;
			
			closeButton.SetActive(showBackButton);
			ShowInternal();
		}
		
		public override bool Hide(Action onComplete = null)
		{
			// The getter is cleared before the base hide so Update stops calling it while the hide
			// is still in progress.
			progressGetter = null;

			return base.Hide(onComplete);
		}

		#endregion
		#region Private & Protected

		protected override void UpdateDataInternal()
		{
			// The sprite's Unity truth test hides the image object when no icon was passed.
			image.gameObject.SetActive(currentIcon);
			image.ApplySprite(currentIcon, true, false);

			closeButton.SetActive(showBackButton);
			if (progressGetter != null && progressBar)
			{
				progressBar.fillAmount = progressGetter();
			}
		}

		protected override void HandleCloseButtonClickedEvent(GameObject go)
		{
			base.HandleCloseButtonClickedEvent(go);

			// The caller's callback runs only after the base close handling has finished.
			if (backButtonCallback != null)
			{
				backButtonCallback();
			}
		}

		#endregion
	}
}
