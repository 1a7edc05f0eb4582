using HorseHotel.Camera;
using elbeRo.Input;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Input
{
	/// <summary>
	/// Adds up the input's movement (the delta parameter, e.g. from GetInputPositionDelta) while
	/// the pointer is within radius pixels of the zone on screen (anywhere when there is no zone),
	/// and sets done once the sum since the state was entered reaches amount; with an amount of 0,
	/// as soon as the pointer is on the zone.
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

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			rubbed = 0f;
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
				return;
			}

			GameObject zoneObject = zone.Value as GameObject;
			if (zoneObject)
			{
				Vector2 zonePosition = CameraController.Instance.Camera.WorldToScreenPoint(zoneObject.transform.position);
				if ((zonePosition - (Vector2)InputHelper.GetInputScreenPosition()).magnitude > radius)
				{
					return;
				}
			}

			rubbed += delta.Value.magnitude;
			done.Value = rubbed >= amount;
		}
	}
}
