/*
 * Shows a tutorial message with an optional picture and an OK button that closes it. Show stores
 * the sprite and localization id, and UpdateDataInternal turns them into the visible image and
 * text. Escape acts like pressing OK.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using elbeRo.Audio;
using elbeRo.General;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Localization;
using elbeRo.UI.UGUI;

namespace HorseHotel.UI.Dialogs
{
	[AddComponentMenu( "HorseHotel/UI/Dialogs/UI: Tutorial Dialog" )]
	public sealed class UITutorialDialog : AbstractDialog<UITutorialDialog>
	{
		/// <summary>
		/// This image is optional (not verified), which is why UpdateDataInternal checks it before
		/// use.
		/// </summary>
		[SerializeField]
		private Image image = null;

		[SerializeField, VerifyNotNull]
		private Text message       = null;
		[SerializeField, VerifyNotNull]
		private GameObject okButton = null;

		private string messageLocaId;
		private Sprite sprite;

		protected override void OnAwake()
		{
			base.OnAwake();

			UGUIEventListener.Get(okButton).onPointerClick += HandleOKButtonClickEvent;
		}


		public void Show( Sprite sprite, string messageLocaId )
		{
			this.sprite = sprite;
			this.messageLocaId = messageLocaId;
			ShowInternal();
		}



		protected override void UpdateDataInternal ()
		{
			if (image)
			{
				// A null sprite hides the picture, so text-only steps leave no empty frame.
				image.gameObject.SetActive(sprite != null);
				image.ApplySprite(sprite);
			}

			// A few localized texts are swapped for fixed shorter ones. The match is exact on the
			// localizer's result, so the swap only happens when that exact string comes back.
			var prettyMessage = Localizer.Get(messageLocaId);
			if(prettyMessage.Equals("欢迎来到你的HorseHotel。你需要让客人们感到宾至如归。第一匹马已经在等着你了！"))
			{
				prettyMessage = "欢迎来到马场,现在教你一些基本玩法";
			}
			else if(prettyMessage.Equals("很好！现在你已经知道HorseHotel所有基本玩法了。游戏愉快！"))
			{
				prettyMessage = "你已经掌握所有玩法了,继续游戏吧";
			}
			else if(prettyMessage.Equals("你现在没有足够的钱进行第一次围场扩张。"))
			{
				prettyMessage = "你已有足够的钱给马场扩张。";
			}

			message.text = prettyMessage;
		}

		private void HandleOKButtonClickEvent (GameObject button)
		{
			Hide();
		}

        protected override void HandleEscapeEvent ()
		{
			// Raises the OK button's click with a null pointer, which runs the same Hide path as a
			// tap.
			UGUIEventListener.Get(okButton).OnPointerClick (null);
		}
	}
}
