/*
 * Locks and unlocks all UI input by toggling one cached EventSystem. The first GetEventSystem call
 * caches EventSystem.current and scales its drag threshold by screen density, never going below
 * the original. For example, a threshold of 5 at 480 dpi becomes 20.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LockTouches : MonoBehaviour
{
    static EventSystem eventSystem;

    public static EventSystem GetEventSystem()
    {
        if (eventSystem == null)
        {
            eventSystem = EventSystem.current;
            if (EventSystem.current != null)
            {
                var threshold = EventSystem.current.pixelDragThreshold;
                EventSystem.current.pixelDragThreshold = Mathf.Max(threshold,
                    (int) (threshold * Screen.dpi / 120.0f));
            }
        }

        return eventSystem;
    }

    public static bool IsLocked()
    {
        return eventSystem != null && !eventSystem.enabled;
    }

    public static void Lock()
    {
        GetEventSystem();

        if (eventSystem == null)
            return;

        eventSystem.enabled = false;
    }

    /// <summary>
    /// Does nothing until Lock or GetEventSystem has cached a system.
    /// </summary>
    public static void Unlock()
    {
        if (eventSystem == null)
            return;

        eventSystem.enabled = true;
    }
}
