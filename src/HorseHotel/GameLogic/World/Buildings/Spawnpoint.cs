using System;
using elbeRo.Serialization;
using UnityEngine;

namespace HorseHotel.GameLogic.World.Buildings
{
    /// <summary>
    /// A place where a collectible can spawn. Saved collectibles find it again by its Guid, so the
    /// Guid is part of the scene data.
    /// </summary>
    [Serializable]
    public sealed class Spawnpoint : SerializedUnique
    {
        public Vector3 position;

        public Quaternion rotation = Quaternion.identity;
    }
}
