/*
 * Shows the current lunge trick on the lunge minigame menu for the given horse agent on state
 * entry, and gathers the player's input precision into a fresh list. The menu calls back once per
 * clicked body part, and each call appends that precision to the list in outputPrecisionList, a
 * list of floats in the form the input check reads.
 */
using System.Collections.Generic;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames.Lunge;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.UI.Menus;
using HorseHotel.UI.Menus.MinigameLunge;
using elbeRo.StateMachine.Parameters;
using elbeRo.Utility;
using UnityEngine;
using Component = UnityEngine.Component;

namespace HorseHotel {
    [AddComponentMenu("HorseHotel/Minigame/Lunge/Play Lunge Trick Input Animation")]
    public class PlayLungeTrickInputAnimation : AbstractAction {

        [SerializeField] private GameObjectParameter horseAgent;
        [SerializeField] private InstanceParameter currentTrick;
        [SerializeField] private InstanceParameter outputPrecisionList;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();

            // A new list replaces the previous one on each entry, so precisions from an earlier
            // trick are not carried over.
            this.outputPrecisionList.Value = new List<float>();
            AbstractMenuSingleton<UIMinigameLunge>.Instance.DisplayCurrentLungeTrick
                (this.horseAgent.Value.GetComponent<AbstractHorseAgent>(),
                 this.currentTrick.Value as LungeTrickSettings,
                 this.HandleBodyPartClicked);
        }

        private void HandleBodyPartClicked(UILungeTrickInputSignifier signifier, float precision) {
            List<float> precisionList = this.outputPrecisionList.Value as List<float>;
            precisionList.Add(precision);
        }

        #endregion Events 

        #endregion Methods

    }
}
