/*
 * Database of lunge trick settings that builds a queue of distinct random tricks from those
 * matching a caller's predicate.
 */
using System;
using System.Collections.Generic;
using HorseHotel.GameLogic.Minigames.Lunge;
using elbeRo.Database;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.Dressage
{
	public sealed class LungeTrickDatabase : AbstractGenericObjectDatabase<LungeTrickSettings>
	{
		public Queue<LungeTrickSettings> GetRandomTricks(int count, Predicate<LungeTrickSettings> predicate)
		{
			var trickQueue = new Queue<LungeTrickSettings>();

			var collection = FindAll(predicate);

			// Removing each pick keeps the queue free of repeats; if fewer entries match than
			// count, the queue holds only the matches.
			for(var index = 0;index < count && collection.Count > 0;++index)
			{
				var randomIndex = UnityEngine.Random.Range(0, collection.Count);
				var selected = collection[randomIndex];
				trickQueue.Enqueue(selected);
				collection.Remove(selected);
			}

			return trickQueue;
		}
	}
}
