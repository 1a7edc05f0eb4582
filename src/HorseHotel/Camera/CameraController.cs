using elbeRo.Singleton;
using UnityEngine;

namespace HorseHotel.Camera
{
    /// <summary>
    /// The scene's game camera, for code that maps between world and screen.
    /// </summary>
    [AddComponentMenu("HorseHotel/Camera/CameraController")]
    public class CameraController : MonoBehaviourSingleton<CameraController>
    {
        [SerializeField]
        private UnityEngine.Camera gameCamera;

        /// <summary>
        /// The assigned camera, else the one on this object.
        /// </summary>
        public UnityEngine.Camera Camera
        {
            get
            {
                if (gameCamera == null)
                {
                    gameCamera = GetComponent<UnityEngine.Camera>();
                }

                return gameCamera;
            }
        }
    }
}
