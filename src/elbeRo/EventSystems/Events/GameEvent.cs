/*
 * Base pooled event; subclasses override the return hook to clear their fields.
 */
using elbeRo.Pooling;
using UnityEngine;

namespace elbeRo.EventSystems.Events
{
    public class GameEvent : IEvent, IPoolObject
    {
        public virtual void OnReturnedToPool()
        {
        }
    }
}
