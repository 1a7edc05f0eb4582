/*
 * Payload-free event; listeners react to its type alone.
 */
using UnityEngine;

namespace elbeRo.EventSystems.Events {
	public class UpdateIAPItemsEvent : GameEvent {

	}
}
