// Stand-in for the Unity engine (UnityEngine): Resources answering from the assets the host registered, and AsyncOperation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class AsyncOperation : YieldInstruction
{
    public bool isDone => true;
}

public class ResourceRequest : AsyncOperation
{
    public Object asset { get; internal set; }
}

public static class Resources
{
    internal static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

    // A prefab answers for a component type with that component of its root.
    private static IEnumerable<T> Found<T>(Func<string, bool> match) where T : Object
    {
        foreach (var a in assets.Where(a => match(a.Key)))
        {
            if (a.Value is T asset || (a.Value is GameObject go && (asset = go.GetComponent<T>()) != null))
            {
                yield return asset;
            }
        }
    }

    public static T Load<T>(string path) where T : Object => Found<T>(p => p == path).FirstOrDefault();

    // Every asset in that folder and below, in the order registered.
    public static T[] LoadAll<T>(string path) where T : Object => Found<T>(p => p.StartsWith(path.TrimEnd('/') + "/", StringComparison.Ordinal)).ToArray();

    public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };

    public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
}
