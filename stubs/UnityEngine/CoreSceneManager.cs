// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes built by the builders the host registered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode
{
    Single = 0
}

public struct Scene
{
    public string name { get; internal set; }
}

public static class SceneManager
{
    internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
    internal static string activeScene = "";
    internal static string pending;

    public static event Action<Scene, LoadSceneMode> sceneLoaded;

    public static Scene GetActiveScene() => new Scene { name = activeScene };

    // Done at the start of the next frame.
    public static void LoadScene(string sceneName)
    {
        if (builders.ContainsKey(sceneName))
        {
            pending = sceneName;
        }
        else
        {
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }
    }

    // Everything not DontDestroyOnLoad goes; the builder runs with Awake/OnEnable held back until it returns, as a scene loads.
    internal static void LoadPending()
    {
        string name = pending;
        pending = null;
        foreach (GameObject go in World.SceneObjects().Where(g => g.transform.parent == null && !g.dontDestroy))
        {
            World.DestroyNow(go);
        }
        activeScene = name;
        World.deferActivation = true;
        try
        {
            builders[name]();
        }
        finally
        {
            World.deferActivation = false;
        }
        World.ActivateAll();
        sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
    }

    internal static void Reset()
    {
        builders.Clear();
        activeScene = "";
        pending = null;
        sceneLoaded = null;
    }
}
