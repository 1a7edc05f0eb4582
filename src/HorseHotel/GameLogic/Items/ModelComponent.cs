/*
 * Item component pointing at the model game object for an item; the asset verifier is told to
 * require a value.
 */
using UnityEngine;
using elbeRo.Attributes;
using elbeRo.AssetVerifier.Attributes;

namespace HorseHotel.GameLogic.Items
{
	[AddComponentMenu("Model")]
	[elbeRo.Attributes.DisallowMultipleComponent(typeof(ModelComponent))]
	public sealed class ModelComponent : AbstractItemComponent
	{
		#region Fields

		[SerializeField]
		[VerifyNotNull]
		private GameObject model;

		#endregion

		#region Properties
		public GameObject Model
		{
			get { return model; }
		}
		#endregion
	}
}
