// Stand-in for the Unity engine (UnityEngine): the object registry, activation messages, destroys and Invoke timers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

internal static class World
{
    internal class Invocation
    {
        public MonoBehaviour target;
        public string method;
        public double due;
    }

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Component> components = new List<Component>();
    internal static readonly List<Invocation> invokes = new List<Invocation>();
    private static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
    internal static int frame;
    internal static bool deferActivation;

    internal static void Clear()
    {
        objects.Clear();
        components.Clear();
        invokes.Clear();
        destroys.Clear();
        Coroutines.all.Clear();
        frame = 0;
        deferActivation = false;
    }

    internal static void Register(GameObject go)
    {
        if (!go.isAsset)
        {
            objects.Add(go);
        }
    }

    internal static GameObject[] SceneObjects() => objects.Where(g => !g.destroyed).ToArray();

    internal static Component Create(GameObject go, Type type)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        c.owner = go;
        c.isAsset = go.isAsset;
        go.components.Add(c);
        if (c is Transform t)
        {
            go.SetTransform(t);
        }
        if (!go.isAsset)
        {
            components.Add(c);
        }
        return c;
    }

    // AddComponent: what RequireComponent names first, then Unity's serialized-field defaults, then OnCreated.
    internal static Component Attach(GameObject go, Type type)
    {
        foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
            {
                if (needed != null && !needed.IsAbstract && !typeof(Transform).IsAssignableFrom(needed) && go.components.All(c => !needed.IsInstanceOfType(c)))
                {
                    Attach(go, needed);
                }
            }
        }
        Component created = Create(go, type);
        Serialization.ApplyDefaults(created);
        created.OnCreated();
        return created;
    }

    internal static void RefreshActive(GameObject go)
    {
        if (!deferActivation && !go.isAsset)
        {
            Sync(go.transform);
        }
    }

    internal static void ActivateAll()
    {
        foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null))
        {
            Sync(go.transform);
        }
    }

    // Brings a hierarchy's messages in line with its active state: Awake and OnEnable, or OnDisable.
    private static void Sync(Transform t)
    {
        GameObject go = t.gameObject;
        if (go.destroyed)
        {
            return;
        }
        if (go.activeInHierarchy)
        {
            go.wasActive = true;
            foreach (Component c in go.components.ToArray())
            {
                SyncComponent(c);
            }
        }
        else if (go.wasActive)
        {
            go.wasActive = false;
            Disable(go);
        }
        foreach (Transform child in t.children.ToArray())
        {
            Sync(child);
        }
    }

    private static void Disable(GameObject go)
    {
        foreach (Component c in go.components.ToArray())
        {
            if (c.enabledSent)
            {
                c.enabledSent = false;
                Messages.Call(c, "OnDisable");
            }
            if (c is MonoBehaviour mb)
            {
                Coroutines.Stop(mb, null);
            }
        }
    }

    internal static void SyncComponent(Component c)
    {
        if (c.isAsset || c.destroyed || deferActivation || !c.owner.activeInHierarchy)
        {
            return;
        }
        if (!c.awoken)
        {
            c.awoken = true;
            Messages.Call(c, "Awake");
            if (c.destroyed || !c.owner.activeInHierarchy)
            {
                return;
            }
        }
        if (c.isEnabled != c.enabledSent)
        {
            c.enabledSent = c.isEnabled;
            Messages.Call(c, c.isEnabled ? "OnEnable" : "OnDisable");
        }
    }

    internal static void QueueDestroy(Object obj, float t)
    {
        destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
    }

    internal static void RunDestroys()
    {
        List<KeyValuePair<Object, double>> due;
        while ((due = destroys.Where(d => d.Value <= Time.now + 1e-6).ToList()).Count > 0)
        {
            destroys.RemoveAll(due.Contains);
            foreach (var d in due)
            {
                DestroyNow(d.Key);
            }
        }
        objects.RemoveAll(g => g.destroyed);
        components.RemoveAll(c => c.destroyed);
    }

    // OnDisable, then OnDestroy (for components that had Awake), children included; a component leaves its object.
    internal static void DestroyNow(Object obj)
    {
        if (obj.destroyed)
        {
            return;
        }
        if (obj is GameObject go)
        {
            var tree = new List<GameObject>();
            Flatten(go.transform, tree);
            tree.ForEach(Disable);
            foreach (Component c in tree.SelectMany(g => g.components).Where(c => c.awoken).ToArray())
            {
                Messages.Call(c, "OnDestroy");
            }
            go.transform.parent?.children.Remove(go.transform);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                g.components.ForEach(Forget);
            }
        }
        else if (obj is Component c && !(c is Transform))
        {
            if (c.enabledSent)
            {
                c.enabledSent = false;
                Messages.Call(c, "OnDisable");
            }
            if (c.awoken)
            {
                Messages.Call(c, "OnDestroy");
            }
            c.owner.components.Remove(c);
            Forget(c);
        }
        else
        {
            // A Transform also ends up here and is only flagged destroyed while its object stays
            // alive; Unity refuses to destroy a Transform and logs an error instead.
            obj.destroyed = true;
        }
    }

    private static void Forget(Component c)
    {
        c.destroyed = true;
        c.enabledSent = false;
        if (c is MonoBehaviour mb)
        {
            Coroutines.Stop(mb, null);
            invokes.RemoveAll(i => i.target == (object)mb);
        }
    }

    internal static void Flatten(Transform t, List<GameObject> list)
    {
        list.Add(t.gameObject);
        foreach (Transform child in t.children)
        {
            Flatten(child, list);
        }
    }

    internal static void StartPending()
    {
        foreach (Component c in components.ToArray())
        {
            if (!c.started && c.awoken && !c.destroyed && c.isEnabled && c.owner.activeInHierarchy)
            {
                c.started = true;
                if (Messages.Call(c, "Start") is System.Collections.IEnumerator routine && c is MonoBehaviour mb && mb.isActiveAndEnabled)
                {
                    Coroutines.Start(mb, routine);
                }
            }
        }
    }

    internal static void CallAll(string message)
    {
        foreach (Component c in components.ToArray())
        {
            if (c.started && !c.destroyed && c.isEnabled && c.owner.activeInHierarchy)
            {
                Messages.Call(c, message);
            }
        }
    }

    internal static void RunInvokes()
    {
        foreach (Invocation inv in invokes.Where(i => i.due <= Time.now + 1e-6).ToArray())
        {
            if (invokes.Remove(inv) && !inv.target.destroyed)
            {
                Messages.Call(inv.target, inv.method);
            }
        }
    }
}
