/*
 * Writes the last pointer movement delta into a Vector2 parameter when the state is entered, and
 * again on each state update if everyFrame is set.
 */
using elbeRo.Attributes;
using elbeRo.Input;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Input
{
	[AddComponentMenu("HorseHotel/Input/Get Input Position Delta")]
	public sealed class GetInputPositionDelta : AbstractAction
	{
		[SerializeField]
		private bool everyFrame = false;

		[SerializeField]
		[Parameter(AllowedType = global::elbeRo.StateMachine.Parameters.ParameterAttribute.Type.ParameterReference)]
		private Vector2Parameter result;

		[SerializeField]
		private bool normalize = true;

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			CalculateInputPositionDelta();
		}

		private void CalculateInputPositionDelta()
		{
			int PointerId = Application.isMobilePlatform ? 0 : -1;
			var LastTouch = AdvancedInputModule.Current.GetLastPointerEventDataPublic(PointerId);
			if (LastTouch != null)
			{
				Vector2 Delta = LastTouch.delta;
				// Normalizing divides by the screen size, so a 192-pixel horizontal move on a
				// 1920-wide screen gives x = 0.1. With no pointer data, result is left unchanged.
				result.Value = normalize ? new Vector2(Delta.x / Screen.width, Delta.y / Screen.height) : Delta;
			}
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
			{
				CalculateInputPositionDelta();
			}
		}
	}
}
