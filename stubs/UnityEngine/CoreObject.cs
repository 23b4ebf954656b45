// Stand-in for the Unity engine (UnityEngine): Object with Unity's null, Instantiate, Destroy and FindObjectsOfType.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    internal bool isAsset;
    private string objectName = "";

    public virtual string name
    {
        get => objectName;
        set => objectName = value ?? "";
    }

    public override string ToString() => name + " (" + GetType().FullName + ")";
    public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
    public override int GetHashCode() => base.GetHashCode();

    internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

    public static implicit operator bool(Object o) => Alive(o);

    public static bool operator ==(Object a, Object b)
    {
        return ReferenceEquals(a, b) || (ReferenceEquals(a, null) ? !Alive(b) : ReferenceEquals(b, null) && !Alive(a));
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null);

    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null, null);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        return (T)Cloner.Clone(original, null, position, rotation);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        return (T)Cloner.Clone(original, parent, position, rotation);
    }

    public static void Destroy(Object obj, float t = 0f)
    {
        if (Alive(obj))
        {
            World.QueueDestroy(obj, t);
        }
    }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target is Component c ? c.gameObject : target as GameObject;
        if (Alive(go))
        {
            // A child object marks its root here; Unity applies DontDestroyOnLoad only to root
            // objects and logs a warning for others.
            go.transform.root.gameObject.dontDestroy = true;
        }
    }

    public static T FindObjectOfType<T>() where T : class => FindObjectsOfType<T>().FirstOrDefault();

    // Components of active scene objects (never assets); GameObjects too when T is GameObject or Object.
    public static T[] FindObjectsOfType<T>() where T : class
    {
        var found = new List<T>();
        foreach (GameObject go in World.SceneObjects().Where(g => g.activeInHierarchy))
        {
            if (go is T g)
            {
                found.Add(g);
            }
            found.AddRange(go.components.Where(Alive).OfType<T>());
        }
        return found.ToArray();
    }
}
