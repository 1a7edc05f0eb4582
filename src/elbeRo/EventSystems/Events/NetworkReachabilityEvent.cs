/*
 * Event carrying network reachability, reset to NotReachable when returned to the pool.
 */
using UnityEngine;

namespace elbeRo.EventSystems.Events {
	public class NetworkReachabilityEvent : GameEvent {
		public NetworkReachability Reachability
		{
			get;
			set;
		}

		public override void OnReturnedToPool()
		{
			base.OnReturnedToPool();
			Reachability = NetworkReachability.NotReachable;
		}
	}
}
