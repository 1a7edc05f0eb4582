/*
 * Database of dressage trick settings that can draw a queue of distinct random tricks.
 */
using System;
using System.Collections.Generic;
using elbeRo.Database;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.Dressage
{
	public sealed class DressageTrickDatabase : AbstractGenericObjectDatabase<DressageTrickSettings>
	{
		public Queue<DressageTrickSettings> GetRandomTricks(int count)
		{
			var trickQueue = new Queue<DressageTrickSettings>();

			var collection = FindAll(e=>e);

			// Draws without replacement from the entries that convert to true. Asking for 5 with 3
			// available yields 3, and a count of 0 or less yields an empty queue.
			for(var index = 0;index < count && collection.Count > 0;++index)
			{
				var randomIndex = UnityEngine.Random.Range(0, collection.Count);
				var selected = collection[randomIndex];
				trickQueue.Enqueue(selected);
				collection.Remove(selected);
				Debug.Log("Chosen random trick "+ index + " as "+ selected.Gesture.gestureName);
			}

			return trickQueue;
		}
	}
}
