/*
 * Event with no payload; listeners react to its type alone.
 */
using UnityEngine;
using elbeRo.UI.Scaler;

namespace elbeRo.EventSystems.Events {
	public class ResolutionEvent : GameEvent {

	}
}
