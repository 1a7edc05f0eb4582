/*
 * Creates and removes the scene objects of horse records. SpawnHorse takes a pooled instance of
 * the settings' prefab, links it to the record through a new HorseController kept in a static
 * list, or only moves the agent when the record already has a controller. Despawning removes the
 * controller from the list, disposes it and returns the agent's GameObject to the pool. Since the
 * record's Controller shows whether a horse is spawned, spawning the same record twice reuses one
 * instance.
 */
using System.Collections.Generic;
using HorseHotel.GameLogic.World;
using elbeRo.Pooling;
using UnityEngine;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// Spawns horse records into the scene (the prefab of their settings) and despawns them.
    /// </summary>
    public static class HorseManager
    {
        /// <summary>
        /// Holds every controller made by SpawnHorse until that horse is despawned;
        /// DespawnAllHorses empties it.
        /// </summary>
        private static readonly List<HorseController> controllers = new List<HorseController>();

        /// <summary>
        /// Spawns the horse, or moves it when it is spawned already. Without a position it is placed
        /// at a random point inside the WorldBounds.
        /// </summary>
        public static HorseController SpawnHorse(HorseRecord horseRecord, bool interactable = true, Transform parent = null, Vector3? position = null, Quaternion? rotation = null)
        {
            HorseController controller = horseRecord.Controller as HorseController;

            if (controller == null)
            {
                // GetRandomPosition runs only when no position is passed.
                GameObject instance = GameObjectPool.Instantiate(horseRecord.Settings.Prefab, parent, position ?? GetRandomPosition(), rotation ?? Quaternion.identity);

                controller = new HorseController(horseRecord, instance.GetComponent<HorseAgent>());
                controllers.Add(controller);
            }
            else
            {
                if (position.HasValue)
                {
                    controller.Agent.MovePosition(position.Value);
                }

                if (rotation.HasValue)
                {
                    controller.Agent.MoveRotation(rotation.Value);
                }
            }

            // This is set on both paths, so spawning an already spawned horse again can also
            // change whether it accepts taps.
            controller.IsInteractable = interactable;

            return controller;
        }

        public static void DespawnHorse(HorseRecord horseRecord)
        {
            HorseController controller = horseRecord.Controller as HorseController;
            if (controller != null)
            {
                Despawn(controller);
            }
        }

        public static void DespawnAllHorses()
        {
            // Despawn removes each entry from the list, so the loop always takes the last one
            // until none are left; iterating by index over the shrinking list would skip entries.
            while (controllers.Count > 0)
            {
                Despawn(controllers[controllers.Count - 1]);
            }
        }

        private static void Despawn(HorseController controller)
        {
            HorseAgent agent = controller.HorseAgent;

            controllers.Remove(controller);
            controller.Dispose();

            if (agent)
            {
                GameObjectPool.ReturnToPool(agent.cachedGameObject);
            }
        }

        private static Vector3 GetRandomPosition()
        {
            WorldBounds bounds = WorldBounds.Instance;
            if (bounds)
            {
                Rect rect = bounds.LocalBounds;
                // Picks a uniform point in the local rectangle: with xMin -5 and xMax 5, x falls
                // in -5..5. The Vector2 becomes (x, y, 0) in local space before the bounds'
                // transform maps it to world space.
                Vector2 point = new Vector2(Random.Range(rect.xMin, rect.xMax), Random.Range(rect.yMin, rect.yMax));

                return bounds.transform.localToWorldMatrix.MultiplyPoint(point);
            }

            // Without a WorldBounds instance, the horse spawns at the world origin.
            return Vector3.zero;
        }
    }
}
