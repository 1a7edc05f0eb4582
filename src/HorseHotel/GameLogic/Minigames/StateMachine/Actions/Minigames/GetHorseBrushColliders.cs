/*
 * When the state is entered and the minigame target is a horse controller, copies its first four
 * brush minigame colliders into the body, mane, face and tail output parameters.
 */
using HorseHotel.GameLogic.Horses;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Get Horse Brush Colliders")]
	public sealed class GetHorseBrushColliders : AbstractAction
	{
		[SerializeField]
		private ObjectParameter outBody;

		[SerializeField]
		private ObjectParameter outMane;

		[SerializeField]
		private ObjectParameter outFace;

		[SerializeField]
		private ObjectParameter outTail;

		[SerializeField]
		private InstanceParameter horse;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			MinigameRuntime Runtime = this.Runtime;
			if (Runtime.Target != null && Runtime.Target is HorseController)
			{
				HorseController Horse = Runtime.Target as HorseController;
				// The indices are fixed as 0 body, 1 mane, 2 face and 3 tail, so the controller's
				// collider array needs at least four entries in that order.
				outBody.Value = Horse.BrushMinigameColliders[0];
				outMane.Value = Horse.BrushMinigameColliders[1];
				outFace.Value = Horse.BrushMinigameColliders[2];
				outTail.Value = Horse.BrushMinigameColliders[3];
			}
		}
	}
}
