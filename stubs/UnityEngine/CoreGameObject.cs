// Stand-in for the Unity engine (UnityEngine): GameObject with tag, layer, active state and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool dontDestroy;
    internal bool wasActive;
    private bool active = true;
    private Transform ownTransform;

    /// <summary>
    /// Any string is accepted as a tag here, and the searches below treat an unknown tag as
    /// matching nothing; Unity throws for a tag not defined in the project, both when setting it
    /// and when searching by it.
    /// </summary>
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }

    public GameObject(string name) : this(name, new Type[0])
    {
    }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        isAsset = UnityHost.buildingAssets;
        World.Register(this);
        World.Attach(this, components.Any(t => t == typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
        foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
        {
            World.Attach(this, t);
        }
        World.RefreshActive(this);
    }

    internal GameObject(string name, bool asset, bool rect)
    {
        this.name = name;
        isAsset = asset;
        World.Register(this);
        World.Create(this, rect ? typeof(RectTransform) : typeof(Transform));
    }

    internal void SetActiveRaw(bool value) => active = value;
    internal void SetTransform(Transform t) => ownTransform = t;

    public Transform transform => ownTransform;
    public GameObject gameObject => this;
    public bool activeSelf => active;

    public bool activeInHierarchy
    {
        get
        {
            Transform p = ownTransform.parent;
            return active && !destroyed && (p == null || p.gameObject.activeInHierarchy);
        }
    }

    public void SetActive(bool value)
    {
        if (active != value)
        {
            active = value;
            World.RefreshActive(this);
        }
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        Component c = World.Attach(this, type);
        World.RefreshActive(this);
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in components)
        {
            if (c is T found && !c.destroyed)
            {
                return found;
            }
        }
        return default(T);
    }

    public T[] GetComponents<T>() => components.Where(c => Alive(c)).OfType<T>().ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<GameObject>();
        World.Flatten(ownTransform, list);
        return list.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
    }

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        Messages.Send(new[] { this }, methodName, value, options);
    }

    public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
        var list = new List<GameObject>();
        World.Flatten(ownTransform, list);
        Messages.Send(list.Where(g => g.activeInHierarchy), methodName, parameter, options);
    }

    /// <summary>
    /// Only an exact name match counts here; Unity's Find also treats a name containing '/' as a
    /// path down the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => World.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string tag) => World.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
}

public enum SendMessageOptions
{
    RequireReceiver = 0,
    DontRequireReceiver = 1
}
