/*
 * On state entry, turns emission on or off for the trail effects of the UIMinigameDragDropItem3D
 * on the given GameObject. It changes nothing if the object has no such component.
 */
using HorseHotel.UI.Menus.MinigameBrush;
using elbeRo.Extensions;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/Toggle DragDropItem3D Trail")]
    public sealed class ToggleDragDropItem3DTrail : AbstractAction {

        [SerializeField] private BoolParameter enable;
        [SerializeField] private GameObjectParameter gameObjectInstance;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            UIMinigameDragDropItem3D dragDropItem = this.gameObjectInstance.Value.GetComponent<UIMinigameDragDropItem3D>();
            if (dragDropItem) {
                // Every entry of TrailEffects gets the same enable value, and an empty list
                // changes nothing.
                for (int i = 0; i < dragDropItem.TrailEffects.Count; i++) {
                    dragDropItem.TrailEffects[i].EnableEmission(this.enable.Value);
                }
            }
        }

        #endregion Methods

    }

}
