using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Player;
using HorseHotel.Input;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HorseHotel.GameLogic.World.Buildings.Stable
{
	/// <summary>
	/// The stable building in the scene: shows the food, water and dirt of the local player's
	/// stable and opens the stable minigame when tapped.
	/// </summary>
	[AddComponentMenu("HorseHotel/GameLogic/World/Buildings/StableController")]
	public sealed class StableController : AbstractClickableMonoBehaviour
	{
		private static StableController current;

		[SerializeField]
		private GameObject foodModel;

		[SerializeField]
		private GameObject waterModel;

		[SerializeField]
		private GameObject dirtModel;

		/// <summary>
		/// Shows the new day's state of the stable at once.
		/// </summary>
		public static void OnDayCycled()
		{
			if (current)
			{
				current.UpdateModel();
			}
		}

		public override void HandleClickEvent(PointerEventData eventData)
		{
			MinigameRuntimeManager.StartMinigame(MinigameDatabase.StableMinigame, null);
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			current = this;
		}

		private void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}

		private void Update()
		{
			UpdateModel();
		}

		private void UpdateModel()
		{
			LocalPlayer player = LocalPlayer.Instance;
			if (player != null && player.IsInitialized)
			{
				SetActive(foodModel, player.HasFood);
				SetActive(waterModel, player.HasWater);
				SetActive(dirtModel, !player.IsClean);
			}
		}

		private static void SetActive(GameObject model, bool active)
		{
			if (model && model.activeSelf != active)
			{
				model.SetActive(active);
			}
		}
	}
}
