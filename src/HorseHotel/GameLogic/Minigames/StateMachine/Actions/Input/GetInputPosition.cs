/*
 * When the state is entered, reads the last pointer event and can store the UI element under the
 * pointer as the surface. It then converts the pointer's screen position into a world point on
 * that element's rectangle and writes it to the position parameter.
 */
using UnityEngine.EventSystems;
using elbeRo.Attributes;
using elbeRo.Input;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Input
{
	[AddComponentMenu("HorseHotel/Input/Get Input Position")]
	public sealed class GetInputPosition : AbstractAction
	{
		[SerializeField]
		[Parameter(AllowedType = global::elbeRo.StateMachine.Parameters.ParameterAttribute.Type.ParameterReference)]
		private Vector3Parameter position;

		[SerializeField]
		[Parameter(AllowedType = global::elbeRo.StateMachine.Parameters.ParameterAttribute.Type.ParameterReference)]
		private GameObjectParameter surface;

		[SerializeField]
		private bool onSurface = true;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			RectTransform SurfaceRectTransform = null;

			// In Unity's event system, pointer id 0 is the first touch and -1 is the left mouse
			// button.
			int PointerId = Application.isMobilePlatform ? 0 : -1;
			PointerEventData PointerEventData = AdvancedInputModule.Current.GetLastPointerEventDataPublic(PointerId);

			// Only a RectTransform under the pointer counts as a surface. Without one, or with
			// onSurface false, SurfaceRectTransform stays null and surface is not written.
			if (onSurface && PointerEventData != null && PointerEventData.pointerEnter != null && PointerEventData.pointerEnter.transform as RectTransform != null)
			{
				SurfaceRectTransform = PointerEventData.pointerEnter.transform as RectTransform;
				surface.Value = SurfaceRectTransform.gameObject;
			}
			
			Vector3 WorldPosition;
			// A surface is required here, so position is written only when one was found and the
			// screen point falls on its plane. Otherwise the parameter keeps its earlier value.
			if (PointerEventData != null && SurfaceRectTransform && RectTransformUtility.ScreenPointToWorldPointInRectangle(SurfaceRectTransform, PointerEventData.position, PointerEventData.pressEventCamera, out WorldPosition))
			{
				position.Value = WorldPosition;
			}
		}
	}
}
