/*
 * Holds a Vector3's x, y and z as plain serializable fields, and implicit conversions both ways
 * let saved data stand in for Vector3 values.
 */
using System;
using UnityEngine;

namespace elbeRo.Serialization
{
    /// <summary>
    /// Vector3 that BinaryFormatter can save.
    /// </summary>
    [Serializable]
    public struct SerializedVector3
    {
        public float x;
        public float y;
        public float z;

        public SerializedVector3(Vector3 v)
        {
            x = v.x;
            y = v.y;
            z = v.z;
        }

        /// <summary>
        /// Rebuilds the Vector3 component for component, unchanged.
        /// </summary>
        public static implicit operator Vector3(SerializedVector3 v)
        {
            return new Vector3(v.x, v.y, v.z);
        }

        public static implicit operator SerializedVector3(Vector3 v)
        {
            return new SerializedVector3(v);
        }
    }
}
