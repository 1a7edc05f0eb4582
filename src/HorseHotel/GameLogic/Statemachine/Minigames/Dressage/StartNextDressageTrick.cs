/*
 * When the state is entered, takes the next trick off the random tricks queue and stores it as the
 * current trick. It then sends a Start trick event carrying that trick and the trick count.
 */
using System.Collections.Generic;
using HorseHotel.Events.Minigame;
using HorseHotel.GameLogic.Minigames.Dressage;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using elbeRo.EventSystems;
using elbeRo.Singleton;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Dressage
{
	[AddComponentMenu("HorseHotel/Minigame/Dressage/Start Next Dressage Trick")]
	public class StartNextDressageTrick : AbstractAction
	{
		[SerializeField]
		private InstanceParameter randomTricksQueue;

		[SerializeField]
		private InstanceParameter currentTrick;

		[SerializeField]
		private IntParameter trickCount;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			Queue<DressageTrickSettings> Tricks = (Queue<DressageTrickSettings>)randomTricksQueue.Value;
			// Queue.Dequeue throws InvalidOperationException on an empty queue, so this state must
			// only be entered while tricks remain.
			currentTrick.Value = Tricks.Dequeue();
			// Writing back the same queue object keeps the parameter pointing at the shortened
			// queue.
			randomTricksQueue.Value = Tricks;

			AbstractSingleton<EventSystem>.Instance.SendEvent<DressageTrickEvent>(e =>
			{
				e.Trick = (DressageTrickSettings)currentTrick.Value;
				e.TrickCount = trickCount.Value;
				e.EventType = DressageTrickEvent.DressageTrickEventType.Start;
			});
		}
	}
}
