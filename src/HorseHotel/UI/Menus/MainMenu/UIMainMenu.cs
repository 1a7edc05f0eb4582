/*
 * Runs the main menu: Awake attaches a click handler to each button, hides the shop and more-games
 * buttons, and subscribes to the achievements authentication event, which OnDestroy removes again.
 * A Play click locks the menu, shows the shutter mask and, in the mask's callback, swaps this menu
 * for the HUD before loading the local player. The shop and achievements clicks and the two static
 * helpers each open an Android Java class and call its static ShowMsg method. They send either a
 * fixed string or one line per image or sprite.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Attributes;
using elbeRo.EventSystems.Events;
using elbeRo.UI.UGUI;
using elbeRo.UI.Window;

using HorseHotel.GameLogic.Player;
using HorseHotel.Platform.Social.Achievements;
using HorseHotel.UI.Dialogs;

using UnityEngine;
using UnityEngine.UI;

namespace HorseHotel.UI.Menus.MainMenu
{
	/// <description>
	/// UI: MainMenu.
	/// </description>
	[AddComponentMenu("HorseHotel/UI/Menus/MainMenu/UIMainMenu")]
	public class UIMainMenu : AbstractMenuSingleton<UIMainMenu>
	{
		#region Fields
		/// <summary>
		/// Awake registers a pointer-click handler on each of these five button objects through
		/// UGUIEventListener.Get.
		/// </summary>
		[VerifyNotNull]
		[UnityEngine.SerializeField, Header("Buttons")]		
		private GameObject playButton;
		[VerifyNotNull]
		[UnityEngine.SerializeField]		
		private GameObject optionsButton;
		[VerifyNotNull]		
		[UnityEngine.SerializeField]		
		private GameObject achievementsButton;
		[VerifyNotNull]		
		[UnityEngine.SerializeField]
		private GameObject shopButton;		
		[VerifyNotNull]		
		[UnityEngine.SerializeField]		
		private GameObject moreGameButton;	
		
		[VerifyNotNull]
		[UnityEngine.SerializeField, Header("Achievements")]		
		private Image achievementsButtonIcon;	
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		[Preview(typeof(Sprite))]		
		private Sprite gameServicesIcon;
		[VerifyNotNull]
		[UnityEngine.SerializeField]		
		[Preview(typeof(Sprite))]				
		private Sprite gameCenterIcon;
		[VerifyNotNull]
		[UnityEngine.SerializeField]		
		[Preview(typeof(Sprite))]				
		private Sprite gameCircleIcon;
		[VerifyNotNull]		
		[UnityEngine.SerializeField]		
		[Preview(typeof(Sprite))]				
		private Sprite defaultAchievementsIcon;
		
		[VerifyNotNull]
		[UnityEngine.SerializeField, Header("CrossPromo")]				
		private Font fontNormal;
		[VerifyNotNull]
		[UnityEngine.SerializeField]		
		private Font fontBold;		
		[VerifyNotNull]        
		[UnityEngine.SerializeField]		
		private Font fontCounter;		
		[SerializeField]
		private string googleID;      
		[SerializeField]		
		private string iosID;
		[SerializeField]
		private string amazonID;		
		[SerializeField]
		private string facebookURLBrowser;
		[SerializeField]
		private string facebookURLApp;    
		#endregion    
			
		#region MonoBehaviour
		protected override void Awake()
		{
			// The base menu setup runs first, before any handlers are attached.
			base.Awake();
			
			UGUIEventListener.Get(playButton).onPointerClick += this.HandlePlayButtonClickEvent;
			UGUIEventListener.Get(optionsButton).onPointerClick += this.HandleOptionsButtonClickEvent;			
			UGUIEventListener.Get(shopButton).onPointerClick += this.HandleShopButtonClickEvent;
			UGUIEventListener.Get(achievementsButton).onPointerClick += this.HandleAchievementsButtonClickEvent;
			UGUIEventListener.Get(moreGameButton).onPointerClick += this.HandleMoreGamesButtonClickEvent;			
			
			// This subscribes to a static event; OnDestroy unsubscribes, so the event keeps no
			// reference to this menu after it is destroyed.
			AchievementsManager.OnAuthenticated += this.HandleAchievementsAuthenticationEvent;																									
			// These two buttons start inactive, so their click handlers only run if other code
			// activates the objects again.
			moreGameButton.gameObject.SetActive(false);
			shopButton.gameObject.SetActive(false);			
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}
		
		private void OnDisable()
		{
		}

		private void OnDestroy()
		{
			AchievementsManager.OnAuthenticated -= this.HandleAchievementsAuthenticationEvent;
		}
		#endregion

		#region Virtual Methods
		protected override void HandleEscapeEvent()
		{
			base.HandleEscapeEvent();
		}
		#endregion
		
		#region Methods		
		private void HandlePlayButtonClickEvent(GameObject button)
		{
			// This is called with false before the transition starts, and nothing here sets it
			// back, because the menu itself is deactivated inside the callback.
			this.SetInteractable(false);			
			// The second argument is the callback. Its steps run in order: close the main menu at
			// once, activate the HUD, hide the mask, and only then load the local player.
			UIShutterMask.Instance.Show(null,
			() => {
				MenuManager.Instance.DeactivateMenuImmediately("MainMenu");
				MenuManager.Instance.ActivateMenu("HUD", null, MenuDeactivationType.Deactivate);
				UIShutterMask.Instance.Hide(null);
				LocalPlayer.Instance.Load();
			}, true);
			
		}
		
		private void HandleOptionsButtonClickEvent(GameObject go)
		{	
			UIOptionsDialog.Instance.Show();		
		}
		
		private void HandleShopButtonClickEvent(GameObject go)
		{		
			// AndroidJavaClass is disposable, so the using block releases the Java class reference
			// once the single static call returns.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
			{
				jc.CallStatic ("ShowMsg", "more");
			}
		}

		private void HandleAchievementsButtonClickEvent(GameObject button)
		{			
			using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
			{
				// The achievements button sends the string "exit" through the same static call
				// that the shop button uses.
				jc.CallStatic ("ShowMsg", "exit");
			}
		}				
		
		private void HandleMoreGamesButtonClickEvent(GameObject button)
		{						
		}
		
		private void HandleNetworkReachabilityEvent(NetworkReachabilityEvent ev)
		{
		}
		
		private void HandleAchievementsAuthenticationEvent()
		{
		}

		private void InitCrossPromo()
		{
		}

		/// <summary>
		/// This logs a header line, then one line per image with its index, name and RectTransform
		/// size. For two images it logs the header, "0  a width:100  height:50", the same for index
		/// 1, and a footer. An empty array returns after the header, so no footer is sent. A null
		/// array throws when Length is read.
		/// </summary>
		public static void showImage(Image[] images){
			using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
			{
				jc.CallStatic ("ShowMsg", "--------------image---------------");
				if (images.Length == 0) {
					return;
				}
			
				for (int i = 0; i < images.Length; i++) {
					Image image = images[i];
					jc.CallStatic ("ShowMsg", "" + i + "  " + image.name + " width:" + image.rectTransform.rect.width + "  height:" + image.rectTransform.rect.height);
				}
				jc.CallStatic ("ShowMsg", "---------------------------------");
			}
		}

		/// <summary>
		/// This works like showImage but reports texture dimensions. For a sprite packed into a
		/// larger texture, these are the size of the whole texture, not of the sprite's own
		/// rectangle.
		/// </summary>
		public static void showSprite(Sprite[] sprites){
			using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
			{
				jc.CallStatic ("ShowMsg", "--------------Sprite---------------");
				if (sprites.Length == 0) {
					return;
				}
			
				for (int i = 0; i < sprites.Length; i++) {
					Sprite sprite = sprites[i];
					jc.CallStatic ("ShowMsg", "" + i + "  " + sprite.name + " width:" + sprite.texture.width + "  height:" + sprite.texture.height);
				}
				jc.CallStatic ("ShowMsg", "---------------------------------");
			}
		}

	#endregion
	}
}
