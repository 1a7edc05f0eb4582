/*
 * Event carrying an achievement id, completion state and notification flag, each reset when the
 * pooled instance returns.
 */
namespace elbeRo.EventSystems.Events {
	public class AchievementEvent : GameEvent {
		public string AchievementId {
			get;
			set;
		}
		public bool Completed {
			get;
			set;
		}
		public bool ShouldDisplayNotification {
			get;
			set;
		}
		public override void OnReturnedToPool() {
			base.OnReturnedToPool();
			AchievementId = null;
			ShouldDisplayNotification = false;
			Completed = false;
		}
	}
}
