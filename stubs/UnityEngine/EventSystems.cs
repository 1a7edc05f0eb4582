// Stand-in for Unity (UnityEngine.EventSystems), not the real engine: event data and handler interfaces;
// pointer input is delivered by the host through EngineHost.PointerClick/PointerDown/PointerUp/Drag.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class PointerEventData
    {
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerEnter { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public abstract class PointerInputModule : UIBehaviour
    {
        /// <summary>Pointer data of the host's last pointer events, by pointer id (the host's touch is 0).</summary>
        protected Dictionary<int, PointerEventData> m_PointerData { get { return EngineHost.pointerData; } }

        protected PointerEventData GetLastPointerEventData(int id)
        {
            m_PointerData.TryGetValue(id, out PointerEventData data);
            return data;
        }
    }

    public class StandaloneInputModule : PointerInputModule { }
}

namespace UnityEngine
{
    using System;
    using System.Linq;
    using UnityEngine.EventSystems;

    public static partial class EngineHost
    {
        internal static readonly Dictionary<int, PointerEventData> pointerData = new Dictionary<int, PointerEventData>();

        /// <summary>Frame step used by Drag between the points of a stroke.</summary>
        public static float DragFrameTime { get; } = 1f / 30f;

        private static PointerEventData NewPointer(GameObject go, Vector2 position)
        {
            var data = new PointerEventData
            {
                pointerId = 0, position = position, pointerEnter = go,
                pressEventCamera = Camera.main
            };
            pointerData[data.pointerId] = data;
            return data;
        }

        private static Vector2 ScreenPositionOf(GameObject go) { return go.transform.position; }

        /// <summary>Runs the handler on the first object up the parent chain that has an active one (ExecuteEvents.ExecuteHierarchy).</summary>
        private static void Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            GameObject target = go != null && Raycastable(go) ? HandlerOf<T>(go) : null;
            if (target == null) return;
            foreach (T h in Handlers<T>(target))
            {
                try { call(h); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>As Unity's raycaster: an object whose own graphic is no raycast target, or under a CanvasGroup that blocks no raycasts, is not hit.</summary>
        public static bool Raycastable(GameObject go)
        {
            UI.Graphic graphic = go.GetComponent<UI.Graphic>();
            if (graphic != null && !graphic.raycastTarget) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts) return false;
            }
            return true;
        }

        private static GameObject HandlerOf<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Length > 0) return t.gameObject;
            return null;
        }

        private static T[] Handlers<T>(GameObject go) { return go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray(); }

        private static void SetPointerInput(Vector2 position, bool down, TouchPhase phase)
        {
            Input.mousePosition = position;
            Input.SetMouseButton(0, down);
            Input.SetTouches(new[] { new Touch { fingerId = 0, position = position, phase = phase } });
        }

        /// <summary>A tap on the object: IPointerClickHandler up the parent chain (no Input state change, no frame).</summary>
        public static void PointerClick(GameObject go)
        {
            PointerEventData data = NewPointer(go, ScreenPositionOf(go));
            Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        /// <summary>Presses on the object: Input mouse/touch goes down at its position, then IPointerDownHandler up the chain.</summary>
        public static void PointerDown(GameObject go)
        {
            PointerEventData data = NewPointer(go, ScreenPositionOf(go));
            SetPointerInput(data.position, true, TouchPhase.Began);
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
        }

        /// <summary>Releases on the object: Input mouse/touch goes up (the game has no pointer-up handlers).</summary>
        public static void PointerUp(GameObject go)
        {
            PointerEventData data = NewPointer(go, ScreenPositionOf(go));
            SetPointerInput(data.position, false, TouchPhase.Ended);
        }

        /// <summary>
        /// A stroke over the object along screen points: pointer down and begin drag at the first point, one drag event per
        /// further point (with its delta), end drag and pointer up at the last; Input follows the stroke and a frame is ticked
        /// after each step.
        /// </summary>
        public static void Drag(GameObject go, params Vector2[] screenPath)
        {
            if (screenPath == null || screenPath.Length == 0) return;
            PointerEventData data = NewPointer(go, screenPath[0]);
            GameObject dragTarget = HandlerOf<IDragHandler>(go) ?? HandlerOf<IBeginDragHandler>(go);
            SetPointerInput(screenPath[0], true, TouchPhase.Began);
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Tick(DragFrameTime);
            if (dragTarget != null) Execute<IBeginDragHandler>(dragTarget, h => h.OnBeginDrag(data));
            for (int i = 1; i < screenPath.Length; i++)
            {
                data.delta = screenPath[i] - screenPath[i - 1];
                data.position = screenPath[i];
                SetPointerInput(data.position, true, TouchPhase.Moved);
                if (dragTarget != null) Execute<IDragHandler>(dragTarget, h => h.OnDrag(data));
                Tick(DragFrameTime);
            }
            data.delta = Vector2.zero;
            SetPointerInput(data.position, false, TouchPhase.Ended);
            if (dragTarget != null) Execute<IEndDragHandler>(dragTarget, h => h.OnEndDrag(data));
            Tick(DragFrameTime);
        }
    }
}
