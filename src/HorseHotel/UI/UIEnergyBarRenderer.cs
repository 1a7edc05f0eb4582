using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Items;
using System;
using UnityEngine;
using UnityEngine.UI;
using elbeRo.General;

namespace HorseHotel.UI
{
	[AddComponentMenu("HorseHotel/UI/UI: Energy Bar Renderer")]
	public class UIEnergyBarRenderer : CachedMonoBehaviour
	{

		#region Inspector Variables

		[SerializeField]
		private Image energyBar;

		[SerializeField]
		private Image energyIcon;

		[SerializeField]
		private GoEaseType easeType;

		#endregion



		#region Members
		private RectTransform rect;
		private HorseRecord currentHorseRecord;
		#endregion

		#region CachedMonoBehaviour

		protected override void Awake ()
		{
			base.Awake ();
			rect = energyIcon.gameObject.GetComponent<RectTransform> ();

		}

		protected override void OnEnable ()
		{
			base.OnEnable ();

				// This static subscription must be paired with the removal in OnDisable, or
				// disabled bars would keep reacting.
				LocalPlayer.OnItemRemoved += OnItemCountChanged;
		}

		void OnDisable ()
		{
			LocalPlayer.OnItemRemoved -= OnItemCountChanged;
		}
		#endregion

		#region Public Methods
		public void SetEnergyLevel (HorseRecord record)
		{
			var fillAmount = GetFillAmount (record);
			// Stored so later item removals can recompute from this horse. Until it is set, item
			// events are ignored.
			currentHorseRecord = record;
			SetEnergyLevel(fillAmount);
		}

		public void SetEnergyLevel(float fillAmount)
		{
			energyBar.fillAmount = fillAmount;
			SetIconToBarTip (fillAmount);
		}

		public void SetTween(float currentValue, float endValue, float duration, float endDelay, System.Action onComplete = null)
		{
			// The start value is applied at once so the tween begins here, not from whatever fill
			// was showing.
			energyBar.fillAmount = currentValue;
			SetIconToBarTip (currentValue);
			Go.to (
				energyBar,
				duration,
				new GoTweenConfig ()
				.setEaseType (easeType)
				.floatProp ("fillAmount", endValue)
				.onUpdate (t => {						
					SetIconToBarTip (energyBar.fillAmount);
				})
				.onComplete (t => {
					if (onComplete != null) {
						// onComplete fires endDelay seconds after the tween ends, and only if one
						// was given.
						elbeRo.General.Coroutine.WaitForSeconds (endDelay, () => {
							onComplete ();
						});
					}
				}
			));
		}
		#endregion

		#region Private Methods
		private float GetFillAmount (HorseRecord record)
		{
			var attribute = record.Attributes.GetAttribute (HorseAttributeType.Energy);
			var maxAmount = 100f;
			// Energy is read on a 0–100 scale, so a value of 40 gives a fill of 0.4.
			return attribute.Value / maxAmount;
		}

		private void SetIconToBarTip(float fillAmount)
		{
			// Fetched lazily in case this runs before Awake.
			if (rect == null) {				
				rect = energyIcon.gameObject.GetComponent<RectTransform> ();
			}
			// Both anchors sit at the fill fraction and the offset is zero, which pins the icon to
			// the bar's tip.
			rect.anchorMin = new Vector2 (fillAmount, rect.anchorMin.y);
			rect.anchorMax = new Vector2 (fillAmount, rect.anchorMax.y);
			rect.anchoredPosition = Vector2.zero;
		}

		private void OnItemCountChanged(ItemRecord itemRecord)
		{
			var attribute = itemRecord.ItemSettings.GetComponent<HorseHotel.GameLogic.Items.HorseAttributeComponent> ();
			if (attribute != null && attribute.AttributeType == HorseAttributeType.Energy && currentHorseRecord != null) {
				var fill = currentHorseRecord.Attributes.GetAttribute (HorseAttributeType.Energy).Value /100f;
				// The item's amount is added to the stored energy for display. For example, 40
				// plus 25 tweens from 0.4 to 0.65.
				var newfill = fill + attribute.StatsAmount /100f;
				Debug.Log ("Rerender Energy Bar value: " + fill + " to " + newfill);
				SetTween (fill, newfill, 1, 1);
			}
		}
		#endregion
	}
}
