/*
 * A scene object in a paddock that carries interaction settings and a back-reference to the
 * controller that manages it.
 */
using UnityEngine;

using elbeRo;
using elbeRo.General;

using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Minigames;

namespace HorseHotel.GameLogic.World.Paddock
{
	public class InteractableObject : CachedMonoBehaviour
	{
		public InteractableObjectSettings Settings
		{
			get { return settings; }
		}

		/// <summary>
		/// Set and cleared by InteractableObjectController.Initialize and Dispose. It is null while
		/// no controller is attached.
		/// </summary>
		public InteractableObjectController Controller { get; set; }

		// Serialized Fields

		[HideInInspector]
		[SerializeField]
		private InteractableObjectSettings settings;
	}
}
