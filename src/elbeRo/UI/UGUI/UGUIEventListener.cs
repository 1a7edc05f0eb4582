using UnityEngine;
using UnityEngine.EventSystems;

namespace elbeRo.UI.UGUI
{
	/// <summary>
	/// Forwards pointer clicks and downs on its GameObject to delegate fields, while Interactable and,
	/// as Unity's controls, under no CanvasGroup whose interactable is off.
	/// </summary>
	public class UGUIEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
	{
		#region Action Area
		public delegate void VoidDelegate(GameObject go);

		public VoidDelegate onPointerClick;
		public VoidDelegate onPointerDown;
		#endregion
		#region Members
		private bool interactable = true;
		#endregion
		#region Properties
		public bool Interactable
		{
			get { return interactable; }
			set { interactable = value; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// The listener of the GameObject, added when it has none.
		/// </summary>
		public static UGUIEventListener Get(GameObject go)
		{
			UGUIEventListener listener = go.GetComponent<UGUIEventListener>();
			if (listener == null) {
				listener = go.AddComponent<UGUIEventListener>();
			}
			return listener;
		}

		/// <summary>
		/// Also called by code (with null) to simulate a click.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData = null)
		{
			if (interactable && IsGroupInteractable() && onPointerClick != null) {
				onPointerClick(gameObject);
			}
		}

		public void OnPointerDown(PointerEventData eventData = null)
		{
			if (interactable && IsGroupInteractable() && onPointerDown != null) {
				onPointerDown(gameObject);
			}
		}
		#endregion

		#region Private Methods
		private bool IsGroupInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable) {
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
