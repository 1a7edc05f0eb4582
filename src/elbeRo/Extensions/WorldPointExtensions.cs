using UnityEngine;

namespace elbeRo.Extensions
{
    public static class WorldPointExtensions
    {
        /// <summary>
        /// The point on the rect's plane where the world position is seen on screen, using the
        /// first camera that renders the layer (Camera.main when none does).
        /// </summary>
        public static Vector3 WorldToPointOnRectTransform(this Vector3 worldPosition, int layer, RectTransform rectTransform)
        {
            Camera camera = FindCameraForLayer(layer);
            if (camera == null)
            {
                return worldPosition;
            }
            Vector3 screenPoint = camera.WorldToScreenPoint(worldPosition);
            return rectTransform.ScreenPointToWorldPoint(new Vector2(screenPoint.x, screenPoint.y));
        }

        /// <summary>
        /// WorldToPointOnRectTransform of the object's world center, on the object's layer.
        /// </summary>
        public static Vector3 WorldToPointOnRectTransform(this GameObject gameObject, RectTransform rectTransform)
        {
            return gameObject.GetWorldCenter().WorldToPointOnRectTransform(gameObject.layer, rectTransform);
        }

        /// <summary>
        /// The center of the bounds of the object's renderers (children included), or its position
        /// when it has none.
        /// </summary>
        public static Vector3 GetWorldCenter(this GameObject gameObject)
        {
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0)
            {
                return gameObject.transform.position;
            }
            Bounds bounds = renderers[0].bounds;
            for (int i = 1; i < renderers.Length; i++)
            {
                bounds.Encapsulate(renderers[i].bounds);
            }
            return bounds.center;
        }

        /// <summary>
        /// A corner of the rect: 0 bottom left, 1 top left, 2 top right, 3 bottom right.
        /// </summary>
        public static Vector2 GetLocalRectPoint(this Rect rect, int corner)
        {
            switch (corner)
            {
                case 0:
                    return new Vector2(rect.xMin, rect.yMin);
                case 1:
                    return new Vector2(rect.xMin, rect.yMax);
                case 2:
                    return new Vector2(rect.xMax, rect.yMax);
                default:
                    return new Vector2(rect.xMax, rect.yMin);
            }
        }

        private static Camera FindCameraForLayer(int layer)
        {
            Camera[] cameras = Camera.allCameras;
            for (int i = 0; i < cameras.Length; i++)
            {
                if ((cameras[i].cullingMask & (1 << layer)) != 0)
                {
                    return cameras[i];
                }
            }
            return Camera.main;
        }
    }
}
