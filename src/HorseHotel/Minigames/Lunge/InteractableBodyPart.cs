/*
 * Clickable body part that reports a hit with its precision, or -1 when it stops being
 * interactable without having been clicked.
 */
using System;
using elbeRo.Attributes;
using elbeRo.Audio;
using elbeRo.General;
using UnityEngine;
using UnityEngine.Assertions;
using elbeRo.UI.UGUI;

namespace HorseHotel.Minigames.Lunge
{
	[AddComponentMenu("HorseHotel/GameLogic/Minigames/Lunge/Interactable Body Part")]
	public class InteractableBodyPart : CachedMonoBehaviour
	{
		#region Fields
		
		[SerializeField] private float precision;
		[SerializeField] private bool isInteractable;

		private bool wasClicked;

		#endregion

		#region Properties

		public event Action<float> OnBodyPartClicked;

		public event Action<float> OnPrecisionChanged;

		public float Precision
		{
			get
			{
				return precision;
			}
			set
			{
				// Listeners run before the field changes, so reading Precision inside them still
				// gives the old value.
				if(OnPrecisionChanged != null)
				{
					OnPrecisionChanged(value);
				}

				precision = value;
			}
		}

		public bool IsInteractable
		{
			get
			{
				return isInteractable;
			}
			set
			{
				// Every switch to false before a click reports -1, even when it was already false.
				if(!wasClicked && !value && OnBodyPartClicked != null)
				{
					OnBodyPartClicked(-1);
				}

				isInteractable = value;
			}
		}
		#endregion
		#region Unity/elbeRo Callbacks
		
		protected override void Awake ()
		{
			base.Awake();
			// Assigns with =, replacing any click handler already on this object's listener.
			UGUIEventListener.Get(cachedGameObject).onPointerClick = HandlePointerClick;
		}
		
		#endregion

		private void HandlePointerClick(GameObject go)
		{
			if(IsInteractable && precision > 0)
			{
				if(OnBodyPartClicked != null)
				{
					OnBodyPartClicked(Precision);
				}
				wasClicked = true;
				// Writes the field instead of the setter, so a real hit is not followed by a -1
				// report.
				isInteractable = false;
			}
		}
	}
}
