/*
 * Runs the hub menu of the stable minigame. Three buttons fire the "GoToDrink", "GoToFood" and
 * "GoToDirt" triggers on the current minigame's state machine. Check marks show whether the local
 * player already has water, has food and is clean. The controller is cached in OnEnable, so the
 * go-to handlers depend on the menu having been enabled first. The back button and escape cancel
 * the whole minigame rather than returning to an earlier state.
 */
using elbeRo.DataFlow;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Player;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.StateMachine;
using elbeRo.UI.UGUI;
using UnityEngine;
using UnityEngine.UI;
using HorseHotel.UI.Dialogs;
using elbeRo.Audio;

namespace HorseHotel.UI.Menus.MinigameStable
{
  [AddComponentMenu("HorseHotel/UI/Menus/MinigameCloseUp/UI: MinigameStable")]
  public class UIMinigameStable : AbstractMenuSingleton<UIMinigameStable>
  {
    #region Fields
    
    [SerializeField, VerifyNotNull, Header("Buttons")]
    private GameObject backButton;

    [SerializeField, VerifyNotNull]
    private GameObject goToWaterButton;

    [SerializeField]
    private Image waterCheckMark;
    
    [SerializeField, VerifyNotNull]
    private GameObject goToFoodButton;

    [SerializeField]
    private Image foodCheckMark;

    [SerializeField, VerifyNotNull]
    private GameObject goToDirtButton;

    [SerializeField]
    private Image dirtCheckMark;
    
    /// <summary>
    /// Fetched again in OnEnable each time the menu is shown, so it always refers to the minigame
    /// that is current at that moment.
    /// </summary>
    private StateMachineController controller;
    #endregion

    protected override void Awake()
    {
      base.Awake();

      UGUIEventListener.Get(backButton).onPointerClick += HandleBackButtonClickEvent;
      UGUIEventListener.Get(goToWaterButton).onPointerClick += HandleGoToWaterButtonClickEvent;
      UGUIEventListener.Get(goToFoodButton).onPointerClick += HandleGoToFoodButtonClickEvent;
      UGUIEventListener.Get(goToDirtButton).onPointerClick += HandleGoToDirtButtonClickEvent;
    }

    protected override void OnEnable()
    {
      base.OnEnable();
      controller = MinigameRuntimeManager.Current.Controller as StateMachineController;
      // The check marks are refreshed only when the menu is enabled, not while it stays open.
      waterCheckMark.enabled = LocalPlayer.Instance.HasWater;
      foodCheckMark.enabled = LocalPlayer.Instance.HasFood;
      dirtCheckMark.enabled = LocalPlayer.Instance.IsClean;
    }

    protected override void HandleEscapeEvent()
    {
      base.HandleEscapeEvent();
      // Escape is routed through the back button's listener with a null GameObject, so it cancels
      // the minigame just like a tap.
      UGUIEventListener.Get(backButton).OnPointerClick(null);
    }

    private void HandleBackButtonClickEvent(GameObject go)
    {
      // This guard makes a click do nothing when no minigame is running.
      if (MinigameRuntimeManager.Current)
      {
        MinigameRuntimeManager.Current.CancelMinigame();
      }
    }
    private void HandleGoToFoodButtonClickEvent(GameObject go)
    {
      controller.SetTrigger("GoToFood");
    }

    private void HandleGoToWaterButtonClickEvent(GameObject go)
    {
      controller.SetTrigger("GoToDrink");
    }
    
    private void HandleGoToDirtButtonClickEvent(GameObject go)
    {
      controller.SetTrigger("GoToDirt");
      // After the trigger, it calls the static ShowMsg method of an Android Java class with
      // "clean". The using block disposes the Java class reference afterwards.
      using (AndroidJavaClass jc = new AndroidJavaClass("com.zalnerio.pro.MainActivity"))
      {
        jc.CallStatic("ShowMsg", "clean");
      }
    }
  }
}
