/*
 * Sends a pooled event in one call, filling it through an optional initializer before dispatch.
 */
using System;
using UnityEngine;
using elbeRo.Pooling;
using elbeRo.EventSystems.Events;

namespace elbeRo.EventSystems {
	public static class EventSystemExtensions {
		public static void SendEvent<T>(this EventSystem es, Action<T> initializer = null)
			where T : IEvent, new() {
			T e = ObjectPoolManager.CreateObject<T>(initializer);
			es.SendEvent(e);
		}
	}
}
