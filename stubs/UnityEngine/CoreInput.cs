// Stand-in for the Unity engine (UnityEngine): Input with one pointer (mouse button 0 and one touch) and key presses, set by the host.
using System.Collections.Generic;

namespace UnityEngine;

public enum TouchPhase
{
    Began = 0,
    Moved = 1,
    Stationary = 2,
    Ended = 3
}

public enum KeyCode
{
    Escape = 27
}

public struct Touch
{
    public Vector2 position { get; set; }
    public TouchPhase phase { get; set; }
}

public static class Input
{
    private static Vector3 pointer;
    private static bool held;
    private static bool down;
    private static bool up;
    private static bool touching;
    private static TouchPhase phase;
    private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

    public static bool multiTouchEnabled { get; set; } = true;
    public static Vector3 mousePosition => pointer;
    /// <summary>
    /// Only button 0 is tracked, so any other button always reads false, unlike Unity.
    /// </summary>
    public static bool GetMouseButton(int button) => button == 0 && held;
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetMouseButtonUp(int button) => button == 0 && up;
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    /// <summary>
    /// A pointer press also counts as one touch here, while Unity on desktop reports mouse clicks
    /// without any touches by default.
    /// </summary>
    public static int touchCount => touching ? 1 : 0;

    public static Touch GetTouch(int index)
    {
        if (!touching || index != 0)
        {
            throw new System.ArgumentException("Index out of bounds.");
        }
        return new Touch { position = pointer, phase = phase };
    }

    // The down and up edges (and a touch's Began or Ended) hold until the end of the next frame.
    internal static void SetPointer(Vector2 screen, bool press)
    {
        bool moved = screen != (Vector2)pointer;
        pointer = screen;
        if (press)
        {
            phase = !held ? TouchPhase.Began : moved ? TouchPhase.Moved : phase == TouchPhase.Began ? TouchPhase.Began : TouchPhase.Stationary;
            down |= !held;
            touching = true;
        }
        else if (held)
        {
            up = true;
            phase = TouchPhase.Ended;
        }
        held = press;
    }

    internal static void PressKey(KeyCode key) => keysDown.Add(key);

    internal static void EndFrame()
    {
        down = up = false;
        keysDown.Clear();
        touching = touching && phase != TouchPhase.Ended;
        phase = TouchPhase.Stationary;
    }

    internal static void Reset()
    {
        pointer = Vector3.zero;
        held = down = up = touching = false;
        keysDown.Clear();
        multiTouchEnabled = true;
    }
}
