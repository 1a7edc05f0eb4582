/*
 * State-machine action that, on entering its state, broadcasts a DressageTrickEvent whose type is
 * Finished through the EventSystem singleton.
 */
using HorseHotel.Events.Minigame;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using elbeRo.EventSystems;
using elbeRo.Singleton;
using UnityEngine;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Dressage
{
	/// <summary>
	/// Announces that the last dressage trick is done.
	/// </summary>
	[AddComponentMenu("HorseHotel/Minigame/Dressage/Finish Dressage Tricks")]
	public class FinishDressageTricks : AbstractAction
	{
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// Sent on every entry to the state, so entering it again announces the finish again.
			AbstractSingleton<EventSystem>.Instance.SendEvent<DressageTrickEvent>(e =>
			{
				e.EventType = DressageTrickEvent.DressageTrickEventType.Finished;
			});
		}
	}
}
