// Stand-in for the Unity engine's ScrollRect (UnityEngine.UI), unrestricted movement only.
// Geometry: the view is the viewport's rect (or this object's own RectTransform rect), the content
// is content.rect; both are taken to world x/y through position and lossyScale (no rotation), so
//   horizontalNormalizedPosition = (viewLeft - contentLeft) / (contentWidth - viewWidth)
// and setting it moves content.anchoredPosition.x. Dragging moves the content by the pointer's
// world delta (Camera.main) divided by the content parent's lossyScale; velocity is in those
// local units per second. LateUpdate glides with inertia and fires onValueChanged once when the
// content moved or resized since the previous LateUpdate, as Unity's does.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] bool m_Inertia = true;
        [SerializeField] float m_DecelerationRate = 0.135f;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        Vector2 m_Velocity;
        bool m_Dragging;
        Vector3 m_PointerStartWorld;
        Vector2 m_ContentStartPosition;
        Vector2 m_PrevPosition;
        Rect m_PrevContentRect;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public bool inertia
        {
            get { return m_Inertia; }
            set { m_Inertia = value; }
        }

        public float decelerationRate
        {
            get { return m_DecelerationRate; }
            set { m_DecelerationRate = value; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(true); }
            set { SetNormalizedPosition(value, true); }
        }

        RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : GetComponent<RectTransform>(); }
        }

        static void WorldExtent(RectTransform rt, bool x, out float min, out float size)
        {
            Rect r = rt.rect;
            Vector3 scale = rt.lossyScale;
            Vector3 position = rt.position;
            min = x ? position.x + r.xMin * scale.x : position.y + r.yMin * scale.y;
            size = x ? r.width * scale.x : r.height * scale.y;
        }

        float GetNormalizedPosition(bool x)
        {
            WorldExtent(viewRect, x, out float viewMin, out float viewSize);
            WorldExtent(m_Content, x, out float contentMin, out float contentSize);
            if (contentSize <= viewSize)
            {
                return viewMin > contentMin ? 1 : 0;
            }
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        void SetNormalizedPosition(float value, bool x)
        {
            WorldExtent(viewRect, x, out float viewMin, out float viewSize);
            WorldExtent(m_Content, x, out float contentMin, out float contentSize);
            float worldDelta = viewMin - value * (contentSize - viewSize) - contentMin;
            Vector3 parentScale = m_Content.parent.lossyScale;
            Vector2 position = m_Content.anchoredPosition;
            float localDelta = worldDelta / (x ? parentScale.x : parentScale.y);
            if (Math.Abs(localDelta) > 0.01f)
            {
                if (x)
                {
                    position.x += localDelta;
                    m_Velocity.x = 0;
                }
                else
                {
                    position.y += localDelta;
                    m_Velocity.y = 0;
                }
                m_Content.anchoredPosition = position;
            }
        }

        void SetContentAnchoredPosition(Vector2 position)
        {
            Vector2 current = m_Content.anchoredPosition;
            if (!m_Horizontal)
            {
                position.x = current.x;
            }
            if (!m_Vertical)
            {
                position.y = current.y;
            }
            if (position.x != current.x || position.y != current.y)
            {
                m_Content.anchoredPosition = position;
            }
        }

        static Vector3 PointerWorld(PointerEventData eventData)
        {
            // Unity's ScrollRect maps the pointer through the event's press camera into the view
            // rect's local space, not through Camera.main into world space.
            return Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0));
        }

        bool CanDrag(PointerEventData eventData)
        {
            return eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!CanDrag(eventData))
            {
                return;
            }
            // Velocity is cleared only once a drag begins; Unity clears it on the pointer press
            // before any drag, so in Unity a press alone stops a glide.
            m_Velocity = new Vector2(0, 0);
            m_PointerStartWorld = PointerWorld(eventData);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !CanDrag(eventData))
            {
                return;
            }
            Vector3 world = PointerWorld(eventData);
            Vector3 parentScale = m_Content.parent.lossyScale;
            SetContentAnchoredPosition(new Vector2(
                m_ContentStartPosition.x + (world.x - m_PointerStartWorld.x) / parentScale.x,
                m_ContentStartPosition.y + (world.y - m_PointerStartWorld.y) / parentScale.y));
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            m_Dragging = false;
        }

        static float Decelerate(float speed, float factor)
        {
            speed *= factor;
            return Math.Abs(speed) < 1 ? 0 : speed;
        }

        void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            // Scaled time here; Unity's ScrollRect uses Time.unscaledDeltaTime, so there a time
            // scale of zero does not stop the glide.
            float deltaTime = Time.deltaTime;
            if (!m_Dragging && (m_Velocity.x != 0 || m_Velocity.y != 0))
            {
                if (m_Inertia)
                {
                    float factor = (float)Math.Pow(m_DecelerationRate, deltaTime);
                    m_Velocity.x = Decelerate(m_Velocity.x, factor);
                    m_Velocity.y = Decelerate(m_Velocity.y, factor);
                    Vector2 position = m_Content.anchoredPosition;
                    SetContentAnchoredPosition(new Vector2(
                        position.x + m_Velocity.x * deltaTime, position.y + m_Velocity.y * deltaTime));
                }
                else
                {
                    m_Velocity = new Vector2(0, 0);
                }
            }

            Vector2 now = m_Content.anchoredPosition;
            if (m_Dragging && m_Inertia && deltaTime > 0)
            {
                float t = Math.Min(deltaTime * 10, 1);
                m_Velocity.x += ((now.x - m_PrevPosition.x) / deltaTime - m_Velocity.x) * t;
                m_Velocity.y += ((now.y - m_PrevPosition.y) / deltaTime - m_Velocity.y) * t;
            }

            Rect rect = m_Content.rect;
            // Only the content's position and local rect are compared; Unity's ScrollRect also
            // fires when the viewport's bounds change, which this stub does not notice.
            if (now.x != m_PrevPosition.x || now.y != m_PrevPosition.y
                || rect.xMin != m_PrevContentRect.xMin || rect.yMin != m_PrevContentRect.yMin
                || rect.width != m_PrevContentRect.width || rect.height != m_PrevContentRect.height)
            {
                m_OnValueChanged.Invoke(new Vector2(GetNormalizedPosition(true), GetNormalizedPosition(false)));
                m_PrevPosition = m_Content.anchoredPosition;
                m_PrevContentRect = m_Content.rect;
            }
        }
    }
}
