using UnityEngine;

namespace elbeRo.Extensions
{
    public static class WorldPointExtensions
    {
        /// <summary>
        /// Unity's built-in layer of UI objects.
        /// </summary>
        private const int UILayer = 5;

        /// <summary>
        /// The point on the rect's plane where the world position is seen on screen. Objects on
        /// the UI layer are taken as overlay UI (world position = screen position), others are seen
        /// through Camera.main.
        /// </summary>
        public static Vector3 WorldToPointOnRectTransform(this Vector3 worldPosition, int layer, RectTransform rectTransform)
        {
            Vector2 screenPoint;
            if (layer == UILayer)
            {
                screenPoint = new Vector2(worldPosition.x, worldPosition.y);
            }
            else
            {
                Camera camera = Camera.main;
                if (camera == null)
                {
                    return worldPosition;
                }
                Vector3 p = camera.WorldToScreenPoint(worldPosition);
                screenPoint = new Vector2(p.x, p.y);
            }
            return rectTransform.ScreenPointToWorldPoint(screenPoint);
        }

        /// <summary>
        /// WorldToPointOnRectTransform of the object's world center, on the object's layer.
        /// </summary>
        public static Vector3 WorldToPointOnRectTransform(this GameObject gameObject, RectTransform rectTransform)
        {
            return gameObject.GetWorldCenter().WorldToPointOnRectTransform(gameObject.layer, rectTransform);
        }

        /// <summary>
        /// The world position of the center of a UI object's rect, or the object's position.
        /// </summary>
        public static Vector3 GetWorldCenter(this GameObject gameObject)
        {
            RectTransform rectTransform = gameObject.transform as RectTransform;
            if (rectTransform != null)
            {
                return rectTransform.TransformPoint(rectTransform.rect.center);
            }
            return gameObject.transform.position;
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
    }
}
