/*
 * Dispatches each event to listeners registered for its concrete type, keeping one combined
 * delegate per type. Each sent event goes back to the object pool after dispatch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using elbeRo.Singleton;
using elbeRo.EventSystems.Events;
using elbeRo.Pooling;

namespace elbeRo.EventSystems { 
	public class EventSystem : AbstractSingleton<EventSystem> {

		public delegate void EventDelegate<T>(T e) where T : IEvent;

		private Dictionary<Type, Delegate> delegates = new Dictionary<Type, Delegate>();

		public void AddListener<T>(EventDelegate<T> del) where T : IEvent {
			if(delegates.ContainsKey(typeof(T))) {
				var tempDel = delegates[typeof(T)];
				// Adding the same handler twice makes it run twice per event.
				delegates[typeof(T)] = (EventDelegate<T>)Delegate.Combine(tempDel, del);
			} else {
				delegates[typeof(T)] = del;
			}
		}
		public void RemoveListener<T>(EventDelegate<T> del) where T : IEvent {
			if(delegates.ContainsKey(typeof(T))) {
				var currentDel = (EventDelegate<T>)Delegate.Remove(delegates[typeof(T)], del);
				if(currentDel == null) {
					delegates.Remove(typeof(T));
				} else {
					delegates[typeof(T)] = currentDel;
				}
			}
		}
		public void SendEvent(IEvent e) {
			if(e == null) {
				Debug.Log("Invalid event argument: null");
				return;
			}
			// The lookup uses the runtime type, so listeners for a base type do not receive
			// derived events.
			if(delegates.ContainsKey(e.GetType())) {
				delegates[e.GetType()].DynamicInvoke(e);
			}
			ObjectPoolManager.ReturnObject(e);
		}
	}
}
