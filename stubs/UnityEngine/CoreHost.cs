// Stand-in for the Unity engine (UnityEngine): UnityHost, the calls a host program makes in the Unity player's place.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class UnityHost
{
    public static bool buildingAssets;
    public static bool quitRequested;

    // The old world ends as an application does (OnDisable, OnDestroy), then everything is forgotten.
    public static void Reset()
    {
        foreach (GameObject go in RootObjects().ToArray())
        {
            World.DestroyNow(go);
        }
        World.Clear();
        SceneManager.Reset();
        Resources.assets.Clear();
        Time.Reset();
        Input.Reset();
        PlayerPrefs.Drop();
        Random.rng = new System.Random();
        buildingAssets = false;
        quitRequested = false;
        Application.online = true;
    }

    public static void SetDataPath(string path)
    {
        Application.dataPath = path;
        PlayerPrefs.Drop();
    }

    public static void SetOnline(bool online) => Application.online = online;

    public static void RegisterScene(string name, Action build) => SceneManager.builders[name] = build;

    public static void RegisterPrefab(string path, Object asset) => Resources.assets.Add(new KeyValuePair<string, Object>(path, asset));

    public static void RunFrame()
    {
        if (SceneManager.pending != null)
        {
            SceneManager.LoadPending();
        }
        // Each frame advances time by exactly one fixedDeltaTime and runs exactly one FixedUpdate,
        // whereas Unity's player runs fixed steps and frames at separate rates.
        World.frame++;
        Time.now += Time.fixedDeltaTime;
        World.StartPending();
        World.CallAll("FixedUpdate");
        Physics2D.Simulate(Time.fixedDeltaTime);
        World.CallAll("Update");
        Coroutines.Run(false);
        World.RunInvokes();
        World.CallAll("LateUpdate");
        Coroutines.Run(true);
        World.RunDestroys();
        Input.EndFrame();
    }

    public static void RunSeconds(float seconds)
    {
        for (int i = (int)Math.Ceiling(seconds / Time.fixedDeltaTime - 1e-3); i > 0; i--)
        {
            RunFrame();
        }
    }

    // OnApplicationQuit to every object, then PlayerPrefs are written as Unity does on quitting.
    public static void Quit()
    {
        foreach (Component c in World.SceneObjects().SelectMany(g => g.components).ToArray())
        {
            Messages.Call(c, "OnApplicationQuit");
        }
        PlayerPrefs.Save();
    }

    public static IEnumerable<GameObject> RootObjects() => World.SceneObjects().Where(g => g.transform.parent == null);

    public static void SetPointer(Vector2 screen, bool down) => Input.SetPointer(screen, down);

    public static void PressKey(KeyCode key) => Input.PressKey(key);
}
