using System.Collections;
using UnityEngine;

using elbeRo;
using elbeRo.Audio;
using elbeRo.Pooling;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Player;
using HorseHotel.UI.Shared;
using HorseHotel.UI.Menus;
using elbeRo.Extensions;
using elbeRo.Singleton;
using HorseHotel.UI.Menus.UIHUDMenu;



namespace HorseHotel.UI
{
	/// <summary>
	/// This class represents the entrypoint for the UI components of the application.
	/// It handles the initialization of the UIManager and the storage of persistant canvas
	/// items, that are used for Dialoges or IAP-Requests.
	/// </summary>
	[AddComponentMenu("HorseHotel/UI/UI: Canvas")]
	public sealed class UICanvas : MonoBehaviourSingleton<UICanvas>
	{

		#region Inspector Variables

		[SerializeField]
		[elbeRo.AssetVerifier.Attributes.VerifyNotNull]
		private GameObject collectMessagePrefab;

		#endregion

		protected override void OnAwake ()
		{
			base.OnAwake();
			// The prefab is kept inactive so it works only as a template. Each pooled copy is
			// activated when shown.
			collectMessagePrefab.SetActive (false);
		}

		public static Vector3 GetTargetPosition(ItemSettings item)
		{
			// Coin items fly to the HUD coin display when one exists. Everything else goes to
			// viewport point (0,1), the top-left corner.
			if (item.GetComponent <CoinComponent> () && AbstractMenuSingleton<UIHUDMenu>.Instance.CoinsDisplay != null) {
				return AbstractMenuSingleton<UIHUDMenu>.Instance.CoinsDisplay.transform.position;
			}
			return Instance.cachedRectTransform.ViewportPointToWorldPoint (new Vector2(0,1));
		}

		public static void ShowItemCollectMessage(Sprite sprite, string text, AudioObject sound, AudioObject endSound,Vector3 from, Vector3 to, System.Action onCompleted = null)
		{
			var item = GameObjectPool.Instantiate (UICanvas.Instance.collectMessagePrefab, UICanvas.Instance.cachedTransform,from,localScale : UICanvas.Instance.collectMessagePrefab.transform.localScale); 
			item.SetActive (true);
			var comp = item.GetComponent<UIItemCollectMessage> ();
			comp.DropOut (sprite, text, from, to, sound, endSound, onCompleted);
		}

		public static IEnumerator ShowItemsCollectMessage(Sprite sprite, int count, AudioObject sound, AudioObject endSound, Vector3 from, Vector3 to, float interval = 0.25f, System.Action onUpdate = null, System.Action onCompleted = null)
		{
			// Caps the spawns so they span about two seconds. With an interval of 0.25 the cap is
			// 8, so a count of 20 shows 8 and calls onUpdate 8 times. A count of 0 or less shows
			// none.
			float cappedCount = Mathf.Clamp (count, 0, 2/ interval);
			for (int i = 0; i < cappedCount; i++) {
				ShowItemCollectMessage (sprite, null, sound, endSound, from, to, () => {
					if (onUpdate != null) {
						onUpdate.Invoke ();
					}
				});
				yield return new WaitForSeconds (interval);
			}
			// Runs after the last spawn's wait, not when the flights finish.
			if (onCompleted != null) {
				onCompleted.Invoke ();
			}
		}
	}
}
