/*
 * Event reporting whether the game is paused; the flag resets to false on pool return.
 */
using UnityEngine;

namespace elbeRo.EventSystems.Events
{
    public class GamePauseEvent : GameEvent
    {
        public bool Paused
        {
            get;
            set;
        }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            Paused = false;
        }
    }
}
