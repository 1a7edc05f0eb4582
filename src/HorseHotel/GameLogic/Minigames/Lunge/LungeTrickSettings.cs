/*
 * Serialized lunge trick holding an animator parameter, a curve for the input circle, the list of
 * body-part inputs and the phases it belongs to.
 */
using System.Collections.Generic;
using elbeRo.Attributes;
using elbeRo.Database;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.Lunge
{
	public sealed class LungeTrickSettings : IdAsset
	{
		#region Properties

		/// <summary>
		/// Exposes animationParameter under a different name; both refer to the same string.
		/// </summary>
		public string VictoryAnimationParameter
		{
			get { return animationParameter; }
		}

		public AnimationCurve InputCircleAnimationCurve
		{
			get { return inputCircleAnimationCurve; }
		}

		public List<BodyPartTypeAndRange> Inputs
		{
			get { return inputs; }
		}

		public LungeTrickPhase Phase
		{
			get{ return phase; }
		}
		#endregion

		#region Fields

		[SerializeField]
		[StringPopup("Lunge_BendTheKnee", "Lunge_Rear", "Lunge_TurnAround", "Lunge_Slow", "Lunge_Medium", "Lunge_Fast")]
		private string animationParameter;

		[SerializeField]
		private AnimationCurve inputCircleAnimationCurve;

		[SerializeField]
		[HideInInspector]
		[Header("The input circle values")]
		private List<BodyPartTypeAndRange> inputs;

		/// <summary>
		/// Edited as a flag mask, so one trick can be marked for several phases.
		/// </summary>
		[SerializeField]
		[EnumFlagMask]
		private LungeTrickPhase phase;
		
		#endregion
	}
}
