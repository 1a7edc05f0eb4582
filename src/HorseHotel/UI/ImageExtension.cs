using UnityEngine;
using UnityEngine.UI;

namespace HorseHotel.UI
{
	public static class ImageExtension
	{
		/// <summary>
		/// Shows the sprite on the image. With hideIfNull the image is disabled while it has no
		/// sprite; with setNativeSize it takes the sprite's size.
		/// </summary>
		public static void ApplySprite(this Image image, Sprite sprite, bool hideIfNull = true, bool setNativeSize = false)
		{
			image.sprite = sprite;

			if (hideIfNull)
			{
				image.enabled = sprite != null;
			}

			if (setNativeSize && sprite != null)
			{
				image.SetNativeSize();
			}
		}
	}
}
