// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): it only holds state.
// The host sends pointer events itself by calling the handler interfaces on the target's
// components; current is the first enabled EventSystem, null while none is enabled.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        [SerializeField] int m_DragThreshold = 10;

        public static EventSystem current
        {
            get
            {
                s_EventSystems.RemoveAll(e => e == null);
                return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
            }
        }

        public int pixelDragThreshold
        {
            get { return m_DragThreshold; }
            set { m_DragThreshold = value; }
        }

        void OnEnable()
        {
            s_EventSystems.Add(this);
        }

        void OnDisable()
        {
            s_EventSystems.Remove(this);
        }
    }
}
