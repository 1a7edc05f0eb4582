/*
 * Shows the close-up menu for the horse that the running minigame targets. OnEnable fills the
 * energy bar, medicine tick and localized name from that horse's record. Each action button fires
 * a named trigger on the minigame's state machine. The back button and escape cancel the minigame,
 * and the horse file button opens a dialog for the record. The jumping, lunge, pet and dressage
 * buttons also send a fixed string to a static ShowMsg method on an Android Java class after the
 * trigger.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.StateMachine;
using elbeRo.UI.UGUI;

using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.UI.HUD;
using HorseHotel.UI.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace HorseHotel.UI.Menus.MinigameCloseUp
{
    /// <description>
    /// UI: MinigameCloseUp.
    /// </description>
    [AddComponentMenu("HorseHotel/UI/Menus/MinigameCloseUp/UI: MinigameCloseUp")]
    public class UIMinigameCloseUp : AbstractMenuSingleton<UIMinigameCloseUp>
    {
        #region Fields		
		/// <summary>
		/// Awake attaches click handlers to the buttons, and OnEnable refreshes the tick image,
		/// energy bar and name text.
		/// </summary>
		[VerifyNotNull]
        [UnityEngine.SerializeField, Header("Buttons")]
        private GameObject backButton;		
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private GameObject brushButton;
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private GameObject medicineButton;
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private Image medicineButtonTick;
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private GameObject treatButton;
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private GameObject jumpingButton;
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private GameObject lungeButton;
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private GameObject petButton;
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private GameObject dressageButton;
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private GameObject horseFileButton;
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private UIEnergyBarRenderer energyBar;
		[VerifyNotNull]
		[UnityEngine.SerializeField]
		private Text horseName;
        #endregion

        #region MonoBehaviour
		protected override void Awake()
		{
			base.Awake();
			UGUIEventListener.Get(this.backButton).onPointerClick += this.HandleBackButtonClickEvent;			
			
			UGUIEventListener.Get(this.brushButton).onPointerClick += this.HandleBrushButtonClickEvent;			
			UGUIEventListener.Get(this.treatButton).onPointerClick += this.HandleTreatButtonClickEvent;			
			UGUIEventListener.Get(this.medicineButton).onPointerClick += this.HandleMedicineButtonClickEvent;			
			
			UGUIEventListener.Get(this.jumpingButton).onPointerClick += this.HandleJumpingButtonClickEvent;			
			UGUIEventListener.Get(this.lungeButton).onPointerClick += this.HandleLungeButtonClickEvent;			
			UGUIEventListener.Get(this.petButton).onPointerClick += this.HandlePetButtonClickEvent;			
			UGUIEventListener.Get(this.dressageButton).onPointerClick += this.HandleDressageButtonClickEvent;			
			UGUIEventListener.Get(this.horseFileButton).onPointerClick += this.HandleHorseFileButtonClickEvent;
		}

        protected override void OnEnable()
        {
            base.OnEnable();
            // This runs on every enable, so reopening the menu shows current values. It requires a
            // running minigame whose Target is a HorseController, because neither Current nor the
            // cast is checked.
            HorseController target = MinigameRuntimeManager.Current.Target as HorseController;
            energyBar.SetEnergyLevel(target.HorseRecord);
			// The tick is shown only when the horse has received medicine today.
			medicineButtonTick.enabled = target.HorseRecord.RecievedMedicineToday;
            horseName.text = target.HorseRecord.GetLocalizedName();
        }
        #endregion


        #region Virtual Methods

        protected override void HandleEscapeEvent()
        {
            base.HandleEscapeEvent();

            // Escape is routed through the back button's click, so it also cancels the minigame.
            UGUIEventListener.Get(this.backButton).OnPointerClick(null);
        }
        #endregion


        #region Methods

        private void HandleBackButtonClickEvent(GameObject go)
        {
            // With no running minigame, the back click does nothing.
            if (MinigameRuntimeManager.Current)
            {
				MinigameRuntimeManager.Current.CancelMinigame();
            }
        }
        
		private void HandleBrushButtonClickEvent(GameObject go)
        {
            if (MinigameRuntimeManager.Current)
            {
                // Current is checked, but the cast is not, so the controller must be a
                // StateMachineController. The brush, treat and medicine handlers differ only in
                // the trigger name they send.
                StateMachineController minigameController = MinigameRuntimeManager.Current.Controller as StateMachineController;
				minigameController.SetTrigger("StartBrush");
            }
        }

		private void HandleTreatButtonClickEvent(GameObject go)
        {
            if (MinigameRuntimeManager.Current)
            {
                StateMachineController minigameController = MinigameRuntimeManager.Current.Controller as StateMachineController;
                minigameController.SetTrigger("StartTreat");
            }
        }

        private void HandleMedicineButtonClickEvent(GameObject go)
        {
            if (MinigameRuntimeManager.Current)
            {
                StateMachineController minigameController = MinigameRuntimeManager.Current.Controller as StateMachineController;
                minigameController.SetTrigger("StartMedicine");
            }
        }

        private void HandleJumpingButtonClickEvent(GameObject go)
        {

            if (MinigameRuntimeManager.Current)
            {

                StateMachineController minigameController = MinigameRuntimeManager.Current.Controller as StateMachineController;
				minigameController.SetTrigger("StartJumping");
			}
			// The Java call sits outside the if, so it runs even when no minigame is current. When
			// one is current, it runs after the trigger.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
			{
				jc.CallStatic ("ShowMsg", "skill3");
			}
        }    

        private void HandleLungeButtonClickEvent(GameObject go)
        {

            if (MinigameRuntimeManager.Current)
            {

                StateMachineController minigameController = MinigameRuntimeManager.Current.Controller as StateMachineController;
						minigameController.SetTrigger("StartLunge");
			}
			using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
			{
				jc.CallStatic ("ShowMsg", "skill2");
			}
        }

        private void HandlePetButtonClickEvent(GameObject go)
        {

			// This follows the same pattern as jumping and lunge: the trigger fires only with a
			// current minigame, and the "pet" message is sent in every case.
			if (MinigameRuntimeManager.Current)
			{

				StateMachineController minigameController = MinigameRuntimeManager.Current.Controller as StateMachineController;
				minigameController.SetTrigger("StartPet");

        }
			using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
			{
				jc.CallStatic ("ShowMsg", "pet");
			}

		}

        private void HandleDressageButtonClickEvent(GameObject go)
        {
			if (MinigameRuntimeManager.Current)
			{
				StateMachineController minigameController = MinigameRuntimeManager.Current.Controller as StateMachineController;
				minigameController.SetTrigger("StartDressage");
			}
			using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
			{
				jc.CallStatic ("ShowMsg", "skill1");
			}
        }

        private void HandleHorseFileButtonClickEvent(GameObject go)
        {
            // This requires a running minigame with a HorseController target, because neither
            // Current nor the cast is checked before the record is passed on.
            HorseController target = MinigameRuntimeManager.Current.Target as HorseController;
            UIHorseFileDialog.Instance.Show(target.HorseRecord);
        }
        #endregion
    }
}
