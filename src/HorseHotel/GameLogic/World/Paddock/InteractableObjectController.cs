/*
 * Runtime wrapper that links itself to one InteractableObject and tracks whether it is in use.
 * ParcelController creates these and disposes them.
 */
using UnityEngine;
using System;

using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Behaviour;

namespace HorseHotel.GameLogic.World.Paddock
{
	public class InteractableObjectController : IDisposable
	{
		public InteractableObjectController(InteractableObject interactable)
		{
			Initialize(interactable);
		}

		public InteractableObject Interactable { get; private set; }

		public InteractableObjectSettings Settings { get { return Interactable.Settings; } }

		public bool InUse { get; set; }

		public void Initialize(InteractableObject interactable)
		{
			Interactable = interactable;
			// Two-way link, so the scene object can reach its controller. Dispose clears it again.
			Interactable.Controller = this;

			// Calling Initialize again resets the use flag.
			InUse = false;
		}

		public void Dispose()
		{
			if (Interactable != null)
			{
				Interactable.Controller = null;
			}
		}

		/// <summary>
		/// Lets a controller be tested as a bool. The test is a plain reference null check.
		/// </summary>
		public static implicit operator bool(InteractableObjectController obj) { return !ReferenceEquals(obj, null); }
		public static bool operator true(InteractableObjectController obj) { return !ReferenceEquals(obj, null); }
		public static bool operator false(InteractableObjectController obj) { return ReferenceEquals(obj, null); }
	}
}
