// Stand-in for Unity (UnityEngine.UI, Canvas, CanvasGroup), not the real engine: components hold their values; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// This property is read-only and never assigned in this stub, so it is always null;
        /// Unity's Canvas.worldCamera can also be set.
        /// </summary>
        public Camera worldCamera { get; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen point onto the rectangle's plane; without a camera (overlay canvas) screen and world coincide.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null) { worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z); return true; }
            float depth = Vector3.Dot(rect.position - cam.transform.position, cam.transform.forward);
            worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
            // This stub always returns true; Unity returns false when the screen ray does not meet
            // the rectangle's plane.
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        /// <summary>Placeholder sprites carry no size, so the rect keeps its size.</summary>
        public void SetNativeSize() { }
    }

    public class Button : UIBehaviour { }

    public class Slider : UIBehaviour, IPointerDownHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } }

        /// <summary>Clamped to [minValue, maxValue]; a change invokes onValueChanged.</summary>
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData) { OnDrag(eventData); }

        /// <summary>As Unity's Slider (left to right, on an overlay canvas): the value from the pointer's position across the slider's rect.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            // Unlike Unity's Slider, this stub does not check that the slider is active and
            // interactable or that the left button is pressed, and it always passes a null camera
            // rather than the press camera.
            RectTransform rt = (RectTransform)transform;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, null, out Vector3 world);
            value = Mathf.Lerp(m_MinValue, m_MaxValue, (rt.InverseTransformPoint(world).x - rt.rect.x) / rt.rect.width);
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        private Vector2 m_Velocity;
        private bool m_Dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public Vector2 velocity { get { return m_Velocity; } }
        public void StopMovement() { m_Velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive()) return;
            m_Velocity = Vector2.zero;
            m_Dragging = true;
        }

        /// <summary>Moves the content by the pointer delta along the enabled axes; velocity follows the movement.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || m_Content == null) return;
            Vector2 d = new Vector2(m_Horizontal ? eventData.delta.x : 0f, m_Vertical ? eventData.delta.y : 0f);
            // The content moves without limit here, whereas Unity's ScrollRect keeps it inside its
            // viewport by elastic or clamped movement.
            m_Content.anchoredPosition += d;
            float dt = Time.unscaledDeltaTime > 0f ? Time.unscaledDeltaTime : EngineHost.DragFrameTime;
            m_Velocity = Vector2.Lerp(m_Velocity, d / dt, dt * 10f);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }

        /// <summary>Inertia after release: the velocity decays by decelerationRate per second.</summary>
        protected virtual void LateUpdate()
        {
            if (m_Dragging || m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            if (!m_Inertia) { m_Velocity = Vector2.zero; return; }
            if (m_Velocity.sqrMagnitude < 1f) { m_Velocity = Vector2.zero; return; }
            m_Velocity *= (float)Math.Pow(m_DecelerationRate, dt);
            m_Content.anchoredPosition += m_Velocity * dt;
        }
    }

    public abstract class LayoutGroup : UIBehaviour { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } }
    }
}
