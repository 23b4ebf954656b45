// Stand-in for the Unity engine (UnityEngine): Application, Screen, SleepTimeout and Debug (to the console).
using System;

namespace UnityEngine;

public enum RuntimePlatform
{
    OSXPlayer = 1,
    IPhonePlayer = 8,
    Android = 11
}

public enum NetworkReachability
{
    NotReachable = 0,
    ReachableViaLocalAreaNetwork = 2
}

public static class Application
{
    internal static string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-data");
    internal static bool online = true;

    // The player is an Android phone, the platform the game is made for.
    public static RuntimePlatform platform => RuntimePlatform.Android;
    public static string persistentDataPath => dataPath;
    public static NetworkReachability internetReachability => online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

    /// <summary>
    /// Only logs the URL; Unity's OpenURL opens it with the system's handler.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

    public static void Quit()
    {
        Debug.Log("Application.Quit");
        UnityHost.quitRequested = true;
    }
}

public static class SleepTimeout
{
    public const int NeverSleep = -1;
}

public static class Screen
{
    public static int width { get; private set; } = 1280;
    public static int height { get; private set; } = 720;
    public static float dpi => 160f;
    public static Rect safeArea => new Rect(0f, 0f, width, height);
    public static int sleepTimeout { get; set; }

    public static void SetResolution(int width, int height, bool fullscreen)
    {
        Screen.width = width;
        Screen.height = height;
    }
}

public static class Debug
{
    public static void Log(object message) => Console.Out.WriteLine(Text(message));
    public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));
    public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));
    internal static void LogException(Exception exception) => LogError(exception);

    /// <summary>
    /// Line breaks become " | " here; Unity's Debug.Log keeps the message's line breaks.
    /// </summary>
    private static string Text(object message) => message == null ? "Null" : message.ToString().Replace("\r", "").Replace("\n", " | ");
}
