/*
 * Records a touch or mouse position on each state update into a list of time points. It raises a
 * flag once enough points exist compared with the current trick's gesture. On entry the list is
 * cleared and the threshold is read from the trick. On exit the list is handed out through a
 * parameter.
 */
using System.Collections.Generic;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames.Dressage;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using elbeRo.StateMachine.Parameters;
using elbeRo.Input;
using OneDollar;
using UnityEngine;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Dressage
{
	[AddComponentMenu("HorseHotel/Minigame/Dressage/Get Input Time Points")]
	public class GetInputTimePoints : AbstractAction
	{
		[SerializeField]
		private InstanceParameter currentTrick;

		[SerializeField]
		private InstanceParameter resultTimePoints;

		[SerializeField]
		private BoolParameter hasSufficientInput;

		/// <summary>
		/// The number of points in the current trick's gesture. Half of it is the threshold for
		/// sufficient input.
		/// </summary>
		private int sufficientTimePointCount;

		private List<TimePoint> timePoints = new List<TimePoint>();

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			DressageTrickSettings Trick = (DressageTrickSettings)currentTrick.Value;
			sufficientTimePointCount = Trick.Gesture.points.Count;

			timePoints.Clear();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (InputHelper.IsInputAvailable())
			{
				Vector3 TouchPosition = InputHelper.GetInputScreenPosition();
				// Flips y so that it is measured from the top of the screen rather than from
				// Unity's bottom edge.
				TouchPosition.y = Screen.height - TouchPosition.y;

				// Every sample gets the time 0, so only positions are recorded.
				timePoints.Add(new TimePoint(TouchPosition, 0f));

				// For example, a gesture with 32 points needs 16 samples. This action only ever
				// sets the flag to true and never back to false.
				if (timePoints.Count >= sufficientTimePointCount * 0.5f)
				{
					hasSufficientInput.Value = true;
				}
			}
		}

		public override void OnStateExit()
		{
			base.OnStateExit();

			Debug.Log("Set timepoints " + timePoints.Count);
			// The list object itself is handed out, so the Clear in the next OnStateEnter also
			// empties the list this parameter refers to.
			resultTimePoints.Value = timePoints;
		}
	}
}
