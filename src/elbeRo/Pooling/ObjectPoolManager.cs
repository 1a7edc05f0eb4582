using System;
using System.Collections.Generic;

namespace elbeRo.Pooling
{
    /// <summary>
    /// Pools of plain objects, one per runtime type.
    /// </summary>
    public static class ObjectPoolManager
    {
        private static readonly Dictionary<Type, Stack<object>> pools = new Dictionary<Type, Stack<object>>();

        /// <summary>
        /// Takes a returned object of type T, or makes a new one, and passes it to the optional
        /// initializer.
        /// </summary>
        public static T CreateObject<T>(Action<T> initializer) where T : new()
        {
            T obj;
            Stack<object> pool;
            if (pools.TryGetValue(typeof(T), out pool) && pool.Count > 0)
            {
                obj = (T)pool.Pop();
            }
            else
            {
                obj = new T();
            }
            if (initializer != null)
            {
                initializer(obj);
            }
            return obj;
        }

        /// <summary>
        /// Resets the object (IPoolObject.OnReturnedToPool) and keeps it for the next CreateObject
        /// of its runtime type. Null and already returned objects are ignored.
        /// </summary>
        public static void ReturnObject(object obj)
        {
            if (obj == null)
            {
                return;
            }
            Stack<object> pool;
            if (!pools.TryGetValue(obj.GetType(), out pool))
            {
                pool = new Stack<object>();
                pools[obj.GetType()] = pool;
            }
            if (pool.Contains(obj))
            {
                return;
            }
            IPoolObject poolObject = obj as IPoolObject;
            if (poolObject != null)
            {
                poolObject.OnReturnedToPool();
            }
            pool.Push(obj);
        }
    }
}
