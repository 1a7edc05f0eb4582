/*
 * Decides whether the collected input points draw the current dressage trick's gesture. It writes
 * the answer to isMatch and sends a success or fail trick event. A gesture recognizer is built on
 * the first call from every trick in the dressage database and reused after that. Matching
 * compares the name of the recognizer's result with the current trick's gesture name. Debug lines
 * then draw the input path in red and the trick's path in yellow for three seconds.
 */
using System.Collections.Generic;
using HorseHotel.Events.Minigame;
using HorseHotel.GameLogic.Minigames.Dressage;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using elbeRo.Database;
using elbeRo.EventSystems;
using elbeRo.Singleton;
using elbeRo.StateMachine.Parameters;
using OneDollar;
using UnityEngine;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Dressage
{
	[AddComponentMenu("HorseHotel/Minigame/Dressage/Match Input to Dressage Trick")]
	public class MatchInputToDressageTrick : AbstractAction
	{
		[SerializeField]
		private InstanceParameter timePoints;

		[SerializeField]
		private InstanceParameter currentTrick;

		[SerializeField]
		private IntParameter trickCount;

		[SerializeField]
		private BoolParameter isMatch;

		/// <summary>
		/// Created on the first Match call and kept for every call after that.
		/// </summary>
		private Recognizer recognizer;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			isMatch.Value = Match();
		}

		private bool Match()
		{
			if (recognizer == null)
			{
				InitRecognizer();
			}

			SerializedGesture TrickGesture = ((DressageTrickSettings)currentTrick.Value).Gesture;
			List<TimePoint> InputPoints = (List<TimePoint>)timePoints.Value;

			// The second argument is passed as false. Only the Name of the returned list is used
			// below.
			NBestList Result = recognizer.Recognize(InputPoints, false);
			// The names must be exactly equal, so the result must be the trick's own gesture. Any
			// other trick's name counts as a fail.
			bool Success = Result.Name.Equals(TrickGesture.gestureName);

			DebugGestures(Success, Result, InputPoints, TrickGesture);

			// Sent on every attempt with the trick, the trick count, and Success or Fail.
			AbstractSingleton<EventSystem>.Instance.SendEvent<DressageTrickEvent>(e =>
			{
				e.Trick = (DressageTrickSettings)currentTrick.Value;
				e.TrickCount = trickCount.Value;
				e.EventType = Success ? DressageTrickEvent.DressageTrickEventType.Success : DressageTrickEvent.DressageTrickEventType.Fail;
			});

			return Success;
		}

		private void DebugGestures(bool success, NBestList result, List<TimePoint> inputPoints, SerializedGesture trickGesture)
		{
			Debug.Log((success ? "Matches " : "Doesn't Match ") + trickGesture.gestureName + (!success ? " but looks like " + result.Name : string.Empty));

			// Joins consecutive points, so n points give n - 1 red lines. Raw screen coordinates
			// are drawn as world coordinates.
			for (int i = 0; i < inputPoints.Count - 1; i++)
			{
				Debug.DrawLine(inputPoints[i].ToVector2(), inputPoints[i + 1].ToVector2(), Color.red, 3f);
			}

			// Draws the stored gesture the same way, in yellow, for side-by-side comparison.
			for (int i = 0; i < trickGesture.points.Count - 1; i++)
			{
				Debug.DrawLine(trickGesture.points[i].ToVector2(), trickGesture.points[i + 1].ToVector2(), Color.yellow, 3f);
			}
		}

		private void InitRecognizer()
		{
			recognizer = new Recognizer();

			// Empties any gestures the recognizer holds before the database tricks are added.
			recognizer.ClearGestures();
			AbstractGenericObjectDatabase<DressageTrickSettings> Database;

			if (RuntimeDatabaseManager.TryGetDatabase<DressageTrickSettings>(out Database))
			{
				// The predicate returns each entry itself, so FindAll keeps every trick that
				// passes Unity's implicit null check.
				List<DressageTrickSettings> Tricks = Database.FindAll(e => e);

				for (int i = 0; i < Tricks.Count; i++)
				{
					SerializedGesture TrickGesture = Tricks[i].Gesture;
					recognizer.AddGesture(TrickGesture.gestureName, TrickGesture.points);
				}
			}
			else
			{
				// The recognizer stays non-null but empty here, so later calls do not try to
				// rebuild it.
				Debug.LogError("No DressageTrick Database found to compare against");
			}
		}
	}
}
