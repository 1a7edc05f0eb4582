/*
 * Drives the brush minigame's menu. It exposes its serialized drag items and interaction-bar
 * transition to other components, and both the back button and the escape key cancel the running
 * minigame.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.UI.UGUI;
using elbeRo.UI.Transition;

using HorseHotel.GameLogic.Minigames;

using UnityEngine;
using System.Collections.Generic;

namespace HorseHotel.UI.Menus.MinigameBrush
{
    /// <description>
    /// UI: Minigame Brush.
    /// </description>
    [AddComponentMenu("HorseHotel/UI/Menus/MinigameBrush/UI: MinigameBrush")]
    public class UIMinigameBrush : AbstractMenuSingleton<UIMinigameBrush>
    {
        #region Fields

        [VerifyNotNull]
        [UnityEngine.SerializeField, Header("Buttons")]
        private GameObject backButton;
        [UnityEngine.SerializeField]
        private List<UIMinigameBrushDragDropItem2D> dragDropItems;
        [UnityEngine.SerializeField]
        private PositionTransition interactionBarTransition;
        #endregion

        #region Properties

        public List<UIMinigameBrushDragDropItem2D> DragDropItems
        {
            get { return this.dragDropItems; }
        }



        /// <summary>
        /// The 2D drag items use this to tween the bar out when a drag begins and back in when it
        /// ends.
        /// </summary>
        public PositionTransition InteractionBarTransition
        {
            get { return this.interactionBarTransition; }
        }
        #endregion


        #region MonoBehaviour

        protected override void Awake()
        {
            base.Awake();

            UGUIEventListener.Get(this.backButton).onPointerClick += this.HandleBackButtonClickEvent;
        }

        #endregion


        #region Virtual Methods

        protected override void HandleEscapeEvent()
        {
            base.HandleEscapeEvent();

            // Escape fakes a click on the back button with null event data, so both paths go
            // through HandleBackButtonClickEvent.
            UGUIEventListener.Get(this.backButton).OnPointerClick(null);
        }

        #endregion


        #region Methods

        private void HandleBackButtonClickEvent(GameObject go)
        {
            // The implicit Unity bool check makes the click a no-op when no minigame is running.
            if (MinigameRuntimeManager.Current)
            {
				MinigameRuntimeManager.Current.CancelMinigame();
            }
        }
        #endregion
    }
}
