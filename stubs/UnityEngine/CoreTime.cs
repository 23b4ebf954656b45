// Stand-in for the Unity engine (UnityEngine): Time, one fixed step of 0.02 s a frame.
namespace UnityEngine;

public static class Time
{
    internal static double now;

    public static float time => (float)now;
    public static float deltaTime => fixedDeltaTime;
    public static float fixedDeltaTime { get; set; } = 0.02f;

    internal static void Reset()
    {
        now = 0;
        fixedDeltaTime = 0.02f;
    }
}
