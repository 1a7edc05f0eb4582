/*
 * Shows a mask dialog that may be requested more than once; a request while it is already visible
 * skips showing again and only runs the completion callback.
 */
using System;
using UnityEngine;
using HorseHotel.GameLogic.Items;

namespace HorseHotel.UI.Dialogs
{
	[AddComponentMenu( "HorseHotel/UI/Dialogs/UI: Shutter Mask" )]
	public sealed class UIShutterMask : AbstractDialog<UIShutterMask>
	{
		public void Show(Action onHide = null, Action onCompleted = null, bool hideMenu = true)
		{
			HideCurrentMenu = hideMenu;

            // Only a hidden mask is shown again; when it is already visible, onHide is not
            // registered at all.
            if (IsHiding)
			{
				base.ShowInternal(onHide, onCompleted);
			}
			else 
			{
				Debug.Log("Shutter Mask already shown, continuing..");
				if (onCompleted != null)
					onCompleted();
			}
		}

		protected override void PerformDefaultAction ()
		{
		}

		protected override void UpdateDataInternal ()
		{
		}
	}
}
