/*
 * Serialized dressage trick holding a gesture to match, the animation trigger it starts and an
 * icon. All three can also be changed at runtime through setters.
 */
using elbeRo.Attributes;
using elbeRo.Database;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.Dressage
{
	public sealed class DressageTrickSettings : IdAsset
	{
		#region Fields

		[SerializeField]
		private OneDollar.SerializedGesture gesture;

		/// <summary>
		/// The popup limits inspector choices to these triggers; the setter accepts any string.
		/// </summary>
		[SerializeField]
		[StringPopup("Dressage_PirouetteLeft", "Dressage_PirouetteRight", "Dressage_Piaffe", "Dressage_Passage", 
			"Dressage_WalkBackwards", "Dressage_Capriole", "Dressage_SpanishStep")]
		private string animationTrigger;

		[SerializeField]
		private Sprite gestureIcon;

		#endregion

		#region Properties

		public string AnimationTrigger
		{
			get { return animationTrigger; }
			set{ animationTrigger = value; }
		}

		public OneDollar.SerializedGesture Gesture
		{
			get { return gesture; }
			set{ gesture = value; }
		}

		public Sprite GestureIcon
		{
			get { return gestureIcon; }
			set { gestureIcon = value; }
		}

		#endregion
	}
}
