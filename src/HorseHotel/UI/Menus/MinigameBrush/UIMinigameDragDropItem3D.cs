/*
 * Makes a 3D object follow the first touch. A coroutine created in Awake repeatedly moves it under
 * the touch point while keeping its distance from the camera, and OnDestroy kills that coroutine.
 */
using elbeRo.General;
using elbeRo.Input;

using HorseHotel.Camera;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.UI.Menus.MinigameBrush
{
    /// <description>
    /// UI: Minigame DragDropItem 3D.
    /// </description>
    [AddComponentMenu("UI/Menus/UI: Minigame DragDropItem 3D")]
    public sealed class UIMinigameDragDropItem3D : CachedMonoBehaviour
    {
        #region Fields

        [SerializeField]
        private List<ParticleSystem> trailEffects;
        private Coroutine updatePositionCoroutine;
        #endregion


        #region Properties

        public List<ParticleSystem> TrailEffects
        {
            get { return this.trailEffects; }
            set { this.trailEffects = value; }
        }
        #endregion


        #region MonoBehaviour

        protected override void Awake()
        {
            base.Awake();

            this.updatePositionCoroutine = Coroutine.Create(this.UpdatePosition(), true);
        }

        private IEnumerator UpdatePosition()
        {
            // Unity's overloaded comparison makes this false once the component is destroyed,
            // which ends the loop.
            while (this != null)
            {
                if (InputHelper.TouchCount > 0)
                {
                    // Projecting the current position gives the object's screen depth in z. Only x
                    // and y are replaced by the touch, so the depth is kept. For example, an
                    // object 10 units in front of the camera with a touch at (300, 200) becomes
                    // (300, 200, 10), which maps back to a point 10 units along that screen ray.
                    Vector3 screenPosition = CameraController.Instance.Camera.WorldToScreenPoint(this.cachedTransform.position);

					screenPosition.x = InputHelper.GetTouchLocation(0).x;
					screenPosition.y = InputHelper.GetTouchLocation(0).y;

                    this.cachedTransform.position = CameraController.Instance.Camera.ScreenToWorldPoint(screenPosition);                
                }
                yield return null;
            }
        }

        private void OnDestroy()
        {
            // Kill runs only if the coroutine handle is still set, and the field is cleared
            // afterwards so it is not killed twice.
            if (this.updatePositionCoroutine)
            {
                this.updatePositionCoroutine.KillCoroutine();
                this.updatePositionCoroutine = null;
            }
        }
        #endregion
    }
}
