using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace elbeRo.UI.UGUI
{
	/// <summary>
	/// ScrollRect that snaps its content to whole multiples of snapIntervall after a drag. Snap
	/// indexes are zero or negative, and both axes share one range.
	/// </summary>
	public class SnapScrollRect : ScrollRect
	{

		#region Action Area
		public System.Action<Vector2> onFocusIndexChanged;

		public System.Action<Vector2> onSnapFinished;
		#endregion
		#region Inspector Variables
		[SerializeField]
		private Vector2 snapIntervall;

		[SerializeField]
		private float snapVelocity;
		#endregion
		#region Members
		/// <summary>
		/// Current snap animation.
		/// </summary>
		private GoTween currentTween;

		private Vector2 currentFocus;

		/// <summary>
		/// Determines if a snap should happen.
		/// </summary>
		private bool snap;
		#endregion
		#region ScrollRect Overrides
		/// <summary>
		/// See ScrollRect Documentation.
		/// </summary>
		public override void OnBeginDrag (PointerEventData eventData)
		{
			StopMovement ();

			//
			// Call DestroyTween to kill any active animation.
			// - If we don't do this, BeginDrag will NOT behave correctly because
			//   tween updates will continuously reset the content RectTransform's position!
			//
			if (this.currentTween != null) {
				this.currentTween.destroy ();
			}
			base.OnBeginDrag (eventData);
		}
			
		/// <summary>
		/// See ScrollRect Documentation.
		/// </summary>
		public override void OnDrag (PointerEventData eventData)
		{
			base.OnDrag (eventData);

			// The raw position is used while dragging, so focus changes report the page under the
			// finger. Listeners are called only when an axis index actually changes.
			Vector2 newfocus = GetSnapIndex (false);

			bool changed = false;
			if (currentFocus.x != newfocus.x) {
				changed = true;
				currentFocus.x = newfocus.x;
			}
			if (currentFocus.y != newfocus.y) {
				changed = true;
				currentFocus.y = newfocus.y;
			}
			if (changed && onFocusIndexChanged != null) {
				onFocusIndexChanged (currentFocus);
			}
		}
		#endregion
		#region ScrollRect Overrides
		/// <summary>
		/// See ScrollRect Documentation.
		/// </summary>
		public override void OnEndDrag (PointerEventData eventData)
		{
			base.OnEndDrag (eventData);

			// The snap is deferred to Update so the release velocity left by the base drag can be
			// checked there first.
			this.snap = true;
		}
		#endregion

		#region MonoBehaviour
		/// <summary>
		/// See MonoBehaviour Documentation.
		/// </summary>
		private void Update ()
		{
			if (this.snap) {
				if (Mathf.Abs (this.velocity.x) <= this.snapVelocity && Mathf.Abs (this.velocity.y) <= this.snapVelocity) {		
					this.snap = false;
					currentFocus = GetSnapIndex (true);
					var snapPoint = GetSnapPosition (currentFocus);
					this.SnapContentToPoint (snapPoint);
				}
			}
		}
		#endregion

		#region Public Methods
		public void FocusIndex(Vector2 snapIndex, bool animate = true)
		{
			currentFocus = snapIndex;
			var snapPoint = GetSnapPosition (snapIndex);
			SnapContentToPoint (snapPoint, animate);
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Gets the snap position in real coordinates.
		/// </summary>
		/// <returns>The snap position.</returns>
		/// <param name="snapIndex">Index.</param>
		private Vector2 GetSnapPosition(Vector2 snapIndex)
		{
			// For example, index (-2, 0) with interval (300, 0) gives (-600, 0).
			return new Vector2 (snapIndex.x * this.snapIntervall.x, snapIndex.y * this.snapIntervall.y);
		}

		/// <summary>
		/// Creates an index based on the current position.
		/// </summary>
		/// <returns>The snap index.</returns>
		/// <param name="useVelocity">If set to <c>true</c> use velocity.</param>
		private Vector2 GetSnapIndex(bool useVelocity = false)
		{
			Vector2 index = Vector2.zero;
			// Half the velocity is added as a throw bias. For example, with an interval of 300, x
			// = -230 and no velocity gives -0.77, which rounds to -1. With a velocity of -400 it
			// gives -1.43, which also rounds to -1.
			index.x = Mathf.RoundToInt(((this.content.anchoredPosition.x + (useVelocity ? this.velocity.x / 2f : 0)) / this.snapIntervall.x));
			index.y = Mathf.RoundToInt (((this.content.anchoredPosition.y + (useVelocity ? this.velocity.y / 2f : 0)) / this.snapIntervall.y));

			//Manage for hidden Noty elements
			int offset = -(this.content.childCount - 1);
			for (int i = 0; i < this.content.childCount; i++) {
				if (!this.content.GetChild (i).gameObject.activeInHierarchy) {
					offset += 1;
				}
			}

			index.x = Mathf.Clamp (index.x, offset, 0);
			index.y = Mathf.Clamp (index.y, offset, 0);
			return index;
		}

		/// <summary>
		/// Starts the snap animation.
		/// </summary>
		/// <param name="point">Point.</param>
		private void SnapContentToPoint(Vector2 point, bool animate = true)
		{
			// Clears ScrollRect inertia so it cannot keep moving the content underneath the tween.
			StopMovement();
			//
			// Call DestroyTween to kill any active animation on the content.
			// - If we don't do this, animations will fight each other creating all kinds of unpleasant bugs
			//
			if (this.currentTween != null) {
				this.currentTween.destroy ();
			}
			if (animate) {
				//
				// Create a new tween and store it locally.
				//
				this.currentTween = Go.to (this.content, 0.25F, new GoTweenConfig ()
					.setEaseType (GoEaseType.ExpoInOut)
					.anchoredPosition (point)
					.onComplete (t => {
					if (onSnapFinished != null) {
						// The immediate (non-animated) path never raises this event.
						onSnapFinished (currentFocus);
					}
				}));
			} else {
				this.content.anchoredPosition = point;
			}
		}
		#endregion
	}
}
