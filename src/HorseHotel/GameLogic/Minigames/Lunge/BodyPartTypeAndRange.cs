using System;
using HorseHotel.GameLogic.Horses;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.Lunge
{
	/// <summary>
	/// One input of a lunge trick: the body part to tap and its time window in seconds after the
	/// trick starts (x opens, y closes).
	/// </summary>
	[Serializable]
	public class BodyPartTypeAndRange
	{
		#region Fields

		public BodyPartType bodyPartType;

		public Vector2 range;

		#endregion
	}
}
