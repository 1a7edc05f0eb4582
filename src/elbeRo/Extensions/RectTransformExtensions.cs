using UnityEngine;

namespace elbeRo.Extensions
{
    public static class RectTransformExtensions
    {
        /// <summary>
        /// The world point on the rect's plane under the screen point, seen by the camera of the
        /// rect's canvas (none for an overlay canvas, whose worldCamera is null).
        /// </summary>
        public static Vector3 ScreenPointToWorldPoint(this RectTransform rectTransform, Vector2 screenPoint)
        {
            Vector3 worldPoint;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPoint, GetCanvasCamera(rectTransform), out worldPoint);
            return worldPoint;
        }

        /// <summary>
        /// As ScreenPointToWorldPoint for a viewport point (0..1 over the screen).
        /// </summary>
        public static Vector3 ViewportPointToWorldPoint(this RectTransform rectTransform, Vector2 viewportPoint)
        {
            return rectTransform.ScreenPointToWorldPoint(new Vector2(viewportPoint.x * Screen.width, viewportPoint.y * Screen.height));
        }

        private static Camera GetCanvasCamera(RectTransform rectTransform)
        {
            Canvas canvas = rectTransform.GetComponentInParent<Canvas>();
            return canvas != null ? canvas.worldCamera : null;
        }
    }
}
