/*
 * Runtime link between a ParcelRecord and its Parcel in the scene. Initialize points the record
 * and the parcel back at this controller, and creates an InteractableObjectController for each of
 * the parcel's interactables that has settings. Dispose undoes these links and rebuilds the
 * parcel's model.
 */
using UnityEngine;
using System;

using elbeRo.Pooling;

using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Behaviour;
using HorseHotel.UI.Dialogs;
using System.Collections.Generic;

namespace HorseHotel.GameLogic.World.Paddock
{
	public class ParcelController : IDisposable
	{
		private List<InteractableObjectController> interactableObjectControllers = new List<InteractableObjectController>();

		public ParcelController(ParcelRecord record, Parcel parcel)
		{
			Initialize(record, parcel);
		}

		public Parcel Parcel { get; private set; } = null;

		public ParcelRecord Record { get; private set; } = null;

		public ParcelSettings Settings { get { return Parcel.Settings; } }

		public bool IsUnlocked { get { return Record.IsUnlocked; } }

		public List<InteractableObjectController> InteractableObjectControllers { get { return interactableObjectControllers; } }

		// Public Methods

		public void Initialize(ParcelRecord record, Parcel parcel)
		{
			Parcel = parcel;

			Record = record;
			// Both back-links are set here, so Parcel.Record and ParcelRecord.Parcel resolve
			// through this controller.
			Record.Controller = this;

			Parcel.Controller = this;

			for (int i = 0; i < Parcel.Interactables.Length; i++)
			{
				InteractableObject interactable = Parcel.Interactables[i];

				// Entries that are empty, or that have no settings, are skipped and get no
				// controller.
				if (interactable && interactable.Settings)
				{
					var interactableController = new InteractableObjectController(interactable);
					InteractableObjectControllers.Add(interactableController);
				}
			}
		}

		public void TryInteraction()
		{
			// Clicks on unlocked parcels do nothing here. Locked ones open the unlock dialog for
			// this record.
			if (!Record.IsUnlocked)
			{
				UnlockParcelDialog.Instance.Show(Record);
			}
		}

		public void UnlockParcel()
		{
			if (Parcel != null)
			{
				// The player logic unlocks the parcel. The effect prefab is then spawned as a
				// child of the parcel, at its local origin.
				Player.LocalPlayer.Instance.UnlockParcel(Parcel.Settings);

				GameObject unlockEffectInstance = GameObjectPool.Instantiate(Parcel.Settings.UnlockEffect, Parcel.cachedTransform);

				if (unlockEffectInstance)
				{
					unlockEffectInstance.transform.localPosition = Vector3.zero;
				}
			}
		}

		public void Dispose()
		{
			// Each child controller is disposed and removed, from the end so the indices stay
			// valid.
			for (int i = InteractableObjectControllers.Count - 1; i >= 0; i--)
			{
				InteractableObjectControllers[i].Dispose();
				InteractableObjectControllers.RemoveAt(i);
			}

			if (Record != null)
			{
				Record.Controller = null;
			}

			if (Parcel != null)
			{
				// With the controller cleared, Parcel.Record is null, so the UpdateModel call
				// below shows the locked prefab.
				Parcel.Controller = null;

				Parcel.UpdateModel();
			}
		}

		public static implicit operator bool(ParcelController obj) { return !ReferenceEquals(obj, null); }
		public static bool operator true(ParcelController obj) { return !ReferenceEquals(obj, null); }
		public static bool operator false(ParcelController obj) { return ReferenceEquals(obj, null); }
	}
}
