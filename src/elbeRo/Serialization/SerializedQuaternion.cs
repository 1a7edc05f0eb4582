/*
 * Holds a Quaternion's x, y, z and w as plain serializable fields, and implicit conversions both
 * ways let code assign it to and from Quaternion values.
 */
using System;
using UnityEngine;

namespace elbeRo.Serialization
{
    /// <summary>
    /// Quaternion that BinaryFormatter can save.
    /// </summary>
    [Serializable]
    public struct SerializedQuaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public SerializedQuaternion(Quaternion q)
        {
            x = q.x;
            y = q.y;
            z = q.z;
            w = q.w;
        }

        /// <summary>
        /// Components go back in the same x, y, z, w order.
        /// </summary>
        public static implicit operator Quaternion(SerializedQuaternion q)
        {
            return new Quaternion(q.x, q.y, q.z, q.w);
        }

        public static implicit operator SerializedQuaternion(Quaternion q)
        {
            return new SerializedQuaternion(q);
        }
    }
}
