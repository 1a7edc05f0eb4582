/*
 * Spawns, tracks and removes the Collectible objects in the scene. Each collectible has a
 * CollectibleRecord in the player's record, which is added before the object is spawned.
 * Initialize rebuilds the objects from saved records and then sets the current player. Update then
 * spawns random items on a timer. Clear and Shutdown return the objects to the pool but leave the
 * saved records in place.
 */
using elbeRo;
using elbeRo.Attributes;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.AssetVerifier.Attributes;

using System;
using System.Collections.Generic;

using UnityEngine;

using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.World.Buildings;

namespace HorseHotel.GameLogic.World
{
	[AddComponentMenu("HorseHotel/GameLogic/World/CollectiblesManager")]
	public sealed class CollectiblesManager : WeakMonoBehaviourSingleton<CollectiblesManager>
	{
		// Public Properties

		public Spawnpoint[] Spawnpoints { get { return spawnpoints; } }

		// Unity Callbacks

		private void Update()
		{
			// Nothing spawns until Initialize has set currentPlayer. Shutdown sets it back to
			// null.
			if (currentPlayer != null && currentPlayer.Record)
			{
				// While the player cannot take another collectible, NextCollectibleSpawn is left
				// alone, so spawning resumes as soon as there is room.
				if (currentPlayer.Record.CanAddCollectible)
				{
					// Catches up on missed spawns. Example: if the next spawn was due 100 s ago
					// and timeRange is 30–60 s, one spawn plus 45 s leaves it 55 s overdue, and a
					// second spawn plus 50 s puts it 5 s ahead, which ends the loop.
					while (currentPlayer.Record.NextCollectibleSpawn < DateTime.Now)
					{
						if (currentPlayer.Record.CanAddCollectible)
						{
							SpawnRandomCollectible(currentPlayer, false);

							// The time advances even when no free spawnpoint was found, so the
							// loop always ends.
							currentPlayer.Record.NextCollectibleSpawn += TimeSpan.FromSeconds(timeRange.RandomRange());
						}
						else
						{
							// Reaching the cap partway through drops the remaining backlog and
							// restarts the timer from now.
							currentPlayer.Record.NextCollectibleSpawn = DateTime.Now + TimeSpan.FromSeconds(timeRange.RandomRange());

							break;
						}
					}
				}
			}
		}

		// Public Methods

		public static void Initialize(IPlayer player)
		{
			for (int i = 0; i < player.Record.Collectibles.Count; i++)
			{
				var collectibleRecord = player.Record.Collectibles[i];

				Spawnpoint spawnpoint;
				// Records tied to a known spawnpoint use its current position. All other records
				// use their saved transform.
				if (Instance.TryGetSpawnpoint(collectibleRecord.SpawnpointSettingsId, out spawnpoint))
				{
					SpawnCollectible(spawnpoint, collectibleRecord);
				}
				else
				{
					SpawnCollectible(collectibleRecord.Position, collectibleRecord.Rotation, collectibleRecord);
				}
			}

			// Set only after the saved collectibles exist, so the first Update works on a filled
			// scene.
			Instance.currentPlayer = player;
		}

		public static void Clear()
		{
			if (Instance != null)
			{
				while (Instance.collectibleInstances.Count > 0)
				{
					var collectible = Instance.collectibleInstances[0];

					// The pool callback on Collectible clears its record, so the player's saved
					// collectibles stay untouched and can be respawned later.
					GameObjectPool.ReturnToPool(collectible.cachedGameObject);

					Instance.collectibleInstances.RemoveAt(0);
				}
			}
		}

		public static void Shutdown()
		{
			Clear();

			if (Instance != null)
			{
				Instance.currentPlayer = null;
			}
		}

		public bool SpawnRandomCollectible(IPlayer player, bool autoCollect)
		{
			Spawnpoint randomSpawnpoint = GetRandomFreeSpawnpoint(player);

			if (randomSpawnpoint != null)
			{
				return SpawnCollectible(player, randomSpawnpoint, GameSettings.GetRandomItem(), autoCollect);
			}

			return false;
		}

		public static bool SpawnCollectible(IPlayer player, Vector3 position, Quaternion rotation, ItemSettings item, bool autoCollect)
		{
			var itemRecord = new ItemRecord(item);
			var collectibleRecord = new CollectibleRecord(position, rotation, itemRecord, autoCollect);
			// The player may refuse the record. In that case no object is created and false is
			// returned.
			if (player.AddCollectible(collectibleRecord))
			{
				SpawnCollectible(position, rotation, collectibleRecord);

				return true;
			}

			return false;
		}

		private static bool SpawnCollectible(IPlayer player, Spawnpoint spawnpoint, ItemSettings item, bool autoCollect)
		{
			var itemRecord = new ItemRecord(item);
			var collectibleRecord = new CollectibleRecord(spawnpoint, itemRecord, autoCollect);
			if (player.AddCollectible(collectibleRecord))
			{
				SpawnCollectible(spawnpoint, collectibleRecord);

				return true;
			}

			return false;
		}

		private static void SpawnCollectible(Spawnpoint spawnpoint, CollectibleRecord collectibleRecord)
		{
			SpawnCollectible(spawnpoint.position, spawnpoint.rotation, collectibleRecord);
		}

		private static void SpawnCollectible(Vector3 position, Quaternion rotation, CollectibleRecord collectibleRecord)
		{
			ItemRecord itemRecord = collectibleRecord.ItemRecord;

			// Items whose settings lack a ModelComponent get no scene object, even though the
			// caller has already added the record.
			ModelComponent modelComponent = itemRecord.ItemSettings.GetComponent<ModelComponent>();

			if (modelComponent)
			{
				GameObject modelInstance = GameObjectPool.Instantiate(modelComponent.Model, null, position, rotation);
				// The model prefab is expected to carry a Collectible, because the result is used
				// without a check.
				Collectible collectible = modelInstance.GetComponent<Collectible>();

				Instance.collectibleInstances.Add(collectible);

				collectible.UpdateData(collectibleRecord);
			}
		}

		public bool RemoveCollectible(CollectibleRecord collectibleRecord)
		{
			for (int i = collectibleInstances.Count - 1; i >= 0; i--)
			{
				Collectible collectible = collectibleInstances[i];

				// Matching is by reference to the record. Only the first match found from the end
				// is removed.
				if (collectible.CollectibleRecord == collectibleRecord)
				{
					// The instance is removed from the list before it goes back to the pool, whose
					// callback clears its CollectibleRecord.
					collectibleInstances.RemoveAt(i);

					GameObjectPool.ReturnToPool(collectible.cachedGameObject);

					return true;
				}
			}

			return false;
		}

		public bool TryGetSpawnpoint(string spawnpointGuid, out Spawnpoint spawnpoint)
		{
			spawnpoint = null;

			for (int i = 0; i < spawnpoints.Length; i++)
			{
				if (spawnpoints[i].Guid == spawnpointGuid)
				{
					spawnpoint = spawnpoints[i];

					return true;
				}
			}

			return false;
		}

		public Spawnpoint GetRandomFreeSpawnpoint(IPlayer player)
		{
			randomSpawnpoints.Clear();

			for (int i = 0; i < spawnpoints.Length; i++)
			{
				CollectibleRecord collectibleRecord;
				// A spawnpoint counts as free when the player record holds no collectible under
				// its Guid.
				if (!player.Record.TryGetCollectible(spawnpoints[i].Guid, out collectibleRecord))
				{
					randomSpawnpoints.Add(spawnpoints[i]);
				}
			}

			// Returns null when every spawnpoint is taken, and SpawnRandomCollectible then spawns
			// nothing.
			if (randomSpawnpoints.Count > 0)
			{
				return randomSpawnpoints.RandomElement();
			}

			return null;
		}

		// Private Fields

		[SerializeField]
		[VerifyContiguous]
		private Spawnpoint[] spawnpoints;

		/// <summary>
		/// Seconds between timed spawns. Each interval is drawn at random from this range, which
		/// the editor limits to 0–600.
		/// </summary>
		[SerializeField]
		[MinMaxRange(0F, 600F)]
		private MinMaxFloat timeRange = new MinMaxFloat(30F, 60F);

		private List<Collectible> collectibleInstances = new List<Collectible>();

		private List<Spawnpoint> randomSpawnpoints = new List<Spawnpoint>();

		private IPlayer currentPlayer;
	}
}
