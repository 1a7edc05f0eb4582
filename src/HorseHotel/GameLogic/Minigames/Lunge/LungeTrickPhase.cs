using System;

namespace HorseHotel.GameLogic.Minigames.Lunge
{
	/// <summary>
	/// The parts of a lunge session a trick may be drawn for; a flag mask.
	/// </summary>
	[Flags]
	public enum LungeTrickPhase
	{
		Beginning = 1,
		Middle = 2,
		End = 4
	}
}
