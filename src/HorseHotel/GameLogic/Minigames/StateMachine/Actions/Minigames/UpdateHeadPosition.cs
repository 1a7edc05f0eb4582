/*
 * Drives two animator float parameters from the last pointer position, once on entry and then on
 * each state update. Entry hashes the configured parameter names and caches the screen size.
 * PerformAction then maps the pointer to a range centred on the screen and damps both floats
 * toward it.
 */
using elbeRo.Input;
using elbeRo.StateMachine.Actions.Animator;
using elbeRo.StateMachine.Parameters;
using UnityEngine;
using UnityEngine.EventSystems;
using Component = UnityEngine.Component;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/Update Head Position")]
    public sealed class UpdateHeadPosition : AbstractAnimatorAction {
        [SerializeField] private StringParameter xCoordinateParameter;
        [SerializeField] private StringParameter yCoordinateParameter;
        private Vector2 screenSize;
        private Vector2 halfScreen;
        private int xCoordinateParameterHash = -1;
        private int yCoordinateParameterHash = -1;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();

            this.xCoordinateParameterHash = Animator.StringToHash(xCoordinateParameter.Value);
            this.yCoordinateParameterHash = Animator.StringToHash(yCoordinateParameter.Value);
            // Screen size is captured only on entry, so a resolution change while the state runs
            // is picked up only on the next entry.
            this.screenSize = new Vector2(Screen.width, Screen.height);
            this.halfScreen = this.screenSize / 2.0f;
            if (this.animator) {
                this.PerformAction(this.animator);
            }
        }

        public override void OnStateUpdated() {
            base.OnStateUpdated();

            if (this.animator) {
                this.PerformAction(this.animator);
            }
        }

        #endregion Events

        private void PerformAction(Animator animator) {
            // In Unity's pointer ids, 0 is the first touch and -1 is the left mouse button, so
            // mobile follows the first finger and other platforms follow the left mouse button.
            int pointerId = Application.isMobilePlatform ? 0 : -1;
            var eventData = AdvancedInputModule.Current.GetLastPointerEventDataPublic(pointerId);

            if (eventData != null && animator != null) {
                var clickPosition = eventData.position;
                // Each axis becomes (pos - half) / size * 2, so the screen centre gives 0 and the
                // edges give -1 and 1; for example x = 1440 on a 1920-wide screen gives (1440 -
                // 960) / 1920 * 2 = 0.5.
                Vector2 normalizedPosition = new Vector2((clickPosition.x - this.halfScreen.x) / (this.screenSize.x), (clickPosition.y - this.halfScreen.y) / (this.screenSize.y)) * 2f;
                // X is written negated, and both floats move toward their targets with a 0.25 s
                // damp time stepped by this frame's deltaTime.
                animator.SetFloat(this.xCoordinateParameterHash, -normalizedPosition.x, 0.25f, Time.deltaTime);
                animator.SetFloat(this.yCoordinateParameterHash, normalizedPosition.y, 0.25f, Time.deltaTime);
            }
        }

        #endregion Methods

    }
}
