using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.Platform.PushNotifications;
using UnityEngine;

namespace HorseHotel.GameLogic.World.Actions.Review {
    /// <summary>
    /// Asks the player to rate the game, until they have answered Yes or No.
    /// </summary>
    [AddComponentMenu("HorseHotel/Review/Request Review")]
    public sealed class RequestReview : AbstractAction {

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            PushNotificationManager.ReviewRequest();
        }

        #endregion Methods
    }
}
