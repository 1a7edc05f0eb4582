/*
 * Asset data for an interactable object: the animation trigger name used when interacting with it.
 */
using elbeRo.Database;
using UnityEngine;
using HorseHotel.GameLogic.Player;

namespace HorseHotel.GameLogic.World.Paddock
{
	public class InteractableObjectSettings : IdAsset
	{
		public string AnimationTrigger
		{
			get { return animationTrigger; }
		}

		// Serialized Fields

		[SerializeField]
		private string animationTrigger;
	}
}
