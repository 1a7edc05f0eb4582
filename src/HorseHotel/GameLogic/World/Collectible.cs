using UnityEngine;
using UnityEngine.EventSystems;
using System;

using HorseHotel.Input;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Minigames;

using elbeRo;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Pooling;

using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.GameLogic.World
{
	/// <summary>
	/// Pooled world object for one collectible record; it is collected by a tap or, for
	/// auto-collect records, about three seconds after UpdateData.
	/// </summary>
	[AddComponentMenu("HorseHotel/GameLogic/World/Collectible")]
	public sealed class Collectible : CachedMonoBehaviour, IPointerClickHandler
	{
		// Public Properties

		public CollectibleRecord CollectibleRecord { get; private set; }

		// Private Fields

		private Coroutine collectCoroutine;

		// Public Methods

		public void UpdateData(CollectibleRecord collectibleRecord)
		{
			CollectibleRecord = collectibleRecord;

			if (collectibleRecord.AutoCollect)
			{
				// Only AutoCollect records schedule a pickup, so other collectibles stay until they
				// are tapped.
				collectCoroutine = Coroutine.Create(WaitAndCollect(3F));
				collectCoroutine.OnJobComplete += delegate (bool wasKilled)
				{
					// This runs whether the coroutine finished or was killed. Only a finished one
					// collects: OnReturnedToPool kills it after the record has been cleared.
					if (!wasKilled) Collect();
				};
			}
		}

		// IPointerClickHandler (Public) Methode

		public void OnPointerClick(PointerEventData eventData)
		{
			Collect();
		}

		// Private Methods

		private void Collect()
		{
			// Item and record are read before ReturnToPool, because OnReturnedToPool sets
			// CollectibleRecord to null.
			ItemRecord item = CollectibleRecord.ItemRecord;

			// The screen-space start point is taken while the object is still placed in the world.
			Vector3 position = cachedGameObject.WorldToPointOnRectTransform(UI.UICanvas.Instance.cachedRectTransform);

			Vector3 targetPosition = UI.UICanvas.GetTargetPosition(item.ItemSettings);

			string text = "x" + item.Count + " " + item.GetLocalizedName();
			UI.UICanvas.ShowItemCollectMessage(null, text, item.ItemSettings.PickSound, null, position, targetPosition);

			Coroutine.Create(
				UI.UICanvas.ShowItemsCollectMessage(
					item.ItemSettings.SmallIcon,
					item.Count,
					null,
					item.ItemSettings.RewardSound,
					position,
					targetPosition,
					0.1F,
					delegate
					{
						UI.Menus.UIHUDMenu.UIHUDMenu.Instance.HighlightCollect(item);
					}
				)
			);

			// The player is credited before the manager drops this instance and returns it to the
			// pool, and the pool callback then clears the record.
			Player.LocalPlayer.Instance.Collect(CollectibleRecord);

			CollectiblesManager.Instance.RemoveCollectible(CollectibleRecord);
		}

		// Coroutines

		private System.Collections.IEnumerator WaitAndCollect(float time)
		{
			yield return new WaitForSeconds(time);

			// Clearing the field here keeps OnReturnedToPool from killing a coroutine that has
			// already finished.
			collectCoroutine = null;
		}

		// OnReturnedToPool

		private void OnReturnedToPool()
		{
			// A pooled instance must not keep its old record, because RemoveCollectible matches
			// instances by record reference.
			CollectibleRecord = null;

			if (collectCoroutine != null)
			{
				collectCoroutine.KillCoroutine();
				collectCoroutine = null;
			}
		}
	}
}
