/*
 * Event carrying the new and previous menu; both are cleared on return to the pool, so a pooled
 * instance keeps no menu references.
 */
using UnityEngine;
using elbeRo.UI.Window;

namespace elbeRo.EventSystems.Events {
    public class MenuSwitchEvent : GameEvent
    {
        public Menu PreviousMenu
        {
            get;
            set;
        }
        public Menu Menu
        {
            get;
            set;
        }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            Menu = null;
            PreviousMenu = null;
        }
    }
}
