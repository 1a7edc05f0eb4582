/*
 * Clickable paddock parcel that shows a locked or an unlocked model. The model depends on the
 * ParcelRecord it reaches through its controller. It rebuilds the model when enabled and whenever
 * a ParcelUnlockEvent arrives for its own settings id. A click passes to the controller, which may
 * open the unlock dialog.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using elbeRo;
using elbeRo.EventSystems;
using elbeRo.Attributes;
using elbeRo.Pooling;

using HorseHotel.Input;

namespace HorseHotel.GameLogic.World.Paddock
{
	public sealed class Parcel : AbstractClickableMonoBehaviour
	{
		public ParcelSettings Settings
		{
			get { return settings; }
		}

		public ParcelRecord Record
		{
			// The record is only reachable while a ParcelController is attached. Without one it is
			// null and the parcel is shown as locked.
			get { return Controller ? Controller.Record : null; }
		}

		public ParcelController Controller { get; set; }

		public InteractableObject[] Interactables
		{
			get { return interactables; }
		}

		public GameObject ModelInstance
		{
			get { return modelInstance; }
		}

		// Unity Callbacks

		protected override void OnEnable()
		{
			base.OnEnable();

			UpdateModel();

			// Listening only while enabled. OnDisable removes the same handler.
			elbeRo.EventSystems.EventSystem.Instance.AddListener<ParcelUnlockEvent>(HandleParcelUnlockedEvent);
		}

		private void OnDisable()
		{
			elbeRo.EventSystems.EventSystem.Instance.RemoveListener<ParcelUnlockEvent>(HandleParcelUnlockedEvent);
		}

		// Public Methods

		public void UpdateModel(bool showEffects = false)
		{
			// No record, or a record that is not unlocked, selects the locked prefab.
			GameObject model = (Record == null || !Record.IsUnlocked) ? lockedPrefab : unlockedPrefab;

			if (modelInstance)
			{
				// The previous model is returned to the pool first, so only one model instance is
				// ever parented here.
				GameObjectPool.ReturnToPool(modelInstance);
				modelInstance = null;
			}

			if (model)
			{
				modelInstance = GameObjectPool.Instantiate(model, cachedTransform, null, null, null);
				modelInstance.transform.localPosition = Vector3.zero;
			}
		}

		// Events

		private void HandleParcelUnlockedEvent(ParcelUnlockEvent e)
		{
			// The event fires for every parcel's record, so this compares settings ids to react
			// only to this parcel. It also fires when a parcel is locked again, since the record
			// sends it on any change.
			if (e.Record.ParcelSettingsId == Settings.Id)
			{
				UpdateModel();
			}
		}

		public override void HandleClickEvent(PointerEventData eventData)
		{
			// Clicks on a parcel with no controller do nothing.
			if (Controller)
			{
				Controller.TryInteraction();
			}
		}

		// Serialized Fields

		[SerializeField]
		private ParcelSettings settings = null;

		[SerializeField]
		private GameObject lockedPrefab = null;

		[SerializeField]
		private GameObject unlockedPrefab = null;

		[SerializeField]
		[ReorderableList(true, true, true, true)]
		private InteractableObject[] interactables = null;

		// Private Fields

		private GameObject modelInstance = null;
	}
}
