/*
 * Event naming a preferences key, cleared to null on pool return.
 */
using UnityEngine;

namespace elbeRo.EventSystems.Events {
	public class PlayerPrefsEvent : GameEvent {
		public string Key {
			get;
			set;
		}
		public override void OnReturnedToPool() {
			base.OnReturnedToPool();
			Key = null;
		}
	}
}
