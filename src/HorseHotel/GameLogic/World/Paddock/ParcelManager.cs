/*
 * Builds ParcelControllers for the Parcel components found in the scene, using the player's parcel
 * records. It keeps them in a static list until Shutdown disposes them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

using elbeRo.Singleton;

using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Behaviour;
using System;

namespace HorseHotel.GameLogic.World.Paddock
{
	public class ParcelManager : AbstractSingleton<ParcelManager>
	{
		// Static Fields

		private static List<ParcelController> parcelControllers = new List<ParcelController>();

		// Public Methods

		public static void Initialize(Player.IPlayer player)
		{
			PlayerRecord playerRecord = player.Record;

			// FindObjectsOfType returns only active objects, so inactive parcels get no
			// controller.
			Parcel[] parcels = GameObject.FindObjectsOfType<Parcel>();

			// Create Parcel Controllers///
			for (int i = 0; i < parcels.Length; i++)
			{
				Parcel parcel = parcels[i];

				// Parcels whose record comes back empty get no controller, but their model is
				// still refreshed below.
				ParcelRecord parcelRecord = playerRecord.Parcels.LoadOrCreateRecord(parcel.Settings);
				if (parcelRecord)
				{
					CreateController(parcelRecord, parcel);
				}

				// Called after the controller is attached, so the model reflects the record's lock
				// state.
				parcel.UpdateModel();
			}
		}

		public static void Clear()
		{
			// Do nothing.
		}

		public static void Shutdown()
		{
			// Each controller is disposed and removed, from the end, which also resets its
			// parcel's model.
			for (int i = parcelControllers.Count - 1; i >= 0; i--)
			{
				ParcelController controller = parcelControllers[i];

				controller.Dispose();

				parcelControllers.RemoveAt(i);
			}
		}

		private static ParcelController CreateController(ParcelRecord record, Parcel parcel)
		{
			ParcelController controller = null;

			if (record.Controller == null)
			{
				// The constructor sets record.Controller, so the next line adds this new
				// controller.
				controller = new ParcelController(record, parcel);
				parcelControllers.Add(record.Controller);
			}
			else
			{
				// A record that already has a controller reuses it with the new parcel. The list
				// check keeps it from being listed twice.
				ParcelController existingController = record.Controller;
				existingController.Initialize(record, parcel);

				if (!parcelControllers.Contains(existingController))
				{
					parcelControllers.Add(existingController);
				}
			}

			return controller;
		}
	}
}
