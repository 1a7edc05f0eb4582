using HorseHotel.Camera;
using elbeRo.Input;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Input
{
	/// <summary>
	/// Adds up the input's movement (the delta parameter, e.g. from GetInputPositionDelta) while
	/// the pointer's stroke since the last frame passes within radius pixels of the zone on screen
	/// (anywhere when there is no zone), and sets done once the sum since the state was entered
	/// reaches amount; with an amount of 0, as soon as the pointer is on the zone.
	/// </summary>
	[AddComponentMenu("HorseHotel/Input/Rub Zone")]
	public sealed class RubZone : AbstractAction
	{
		[SerializeField]
		private ObjectParameter zone;

		[SerializeField]
		private Vector2Parameter delta;

		[SerializeField]
		private float radius = 100f;

		[SerializeField]
		private float amount;

		[SerializeField]
		private BoolParameter done;

		private float rubbed;

		private Vector2? lastInputPosition;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			rubbed = 0f;
			lastInputPosition = null;
			Rub();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			Rub();
		}

		private void Rub()
		{
			if (done.Value || !InputHelper.IsInputAvailable())
			{
				lastInputPosition = null;
				return;
			}

			Vector2 inputPosition = InputHelper.GetInputScreenPosition();
			Vector2 strokeStart = lastInputPosition ?? inputPosition;
			lastInputPosition = inputPosition;

			GameObject zoneObject = zone.Value as GameObject;
			if (zoneObject)
			{
				Vector2 zonePosition = CameraController.Instance.Camera.WorldToScreenPoint(zoneObject.transform.position);
				Vector2 stroke = inputPosition - strokeStart;
				float along = stroke.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(zonePosition - strokeStart, stroke) / stroke.sqrMagnitude) : 0f;
				if ((zonePosition - (strokeStart + stroke * along)).magnitude > radius)
				{
					return;
				}
			}

			rubbed += delta.Value.magnitude;
			done.Value = rubbed >= amount;
		}
	}
}
