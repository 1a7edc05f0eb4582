// Stand-in for ABExtensions (an outside extension-method library), not the real library: the two members the game calls.
using UnityEngine;

namespace ABExtensions
{
    public static class IntExtensions
    {
        /// <summary>Remainder that is never negative: (-1).Mod(8) == 7.</summary>
        public static int Mod(this int value, int modulus)
        {
            int r = value % modulus;
            return r < 0 ? r + modulus : r;
        }
    }

    public static class GameObjectExtensions
    {
        /// <summary>Destroys every direct child that carries a T component.</summary>
        public static void ClearChildren<T>(this GameObject gameObject) where T : Component
        {
            foreach (Transform child in gameObject.transform)
                if (child.GetComponent<T>() != null) Object.Destroy(child.gameObject);
        }
    }
}
