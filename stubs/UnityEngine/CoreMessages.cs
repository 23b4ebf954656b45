// Stand-in for the Unity engine (UnityEngine): messages sent by name through reflection, private methods included.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

internal static class Messages
{
    private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

    // The most derived instance method of that name with at most one parameter.
    private static MethodInfo Find(Type type, string name)
    {
        if (!cache.TryGetValue((type, name), out MethodInfo found))
        {
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
            }
            cache[(type, name)] = found;
        }
        return found;
    }

    // As in Unity, an exception in a message is logged and the frame goes on.
    internal static object Call(Component c, string name, object arg = null)
    {
        MethodInfo m = Find(c.GetType(), name);
        if (m == null)
        {
            return null;
        }
        object[] args = new object[0];
        ParameterInfo[] ps = m.GetParameters();
        if (ps.Length == 1)
        {
            Type pt = ps[0].ParameterType;
            if (arg != null && !pt.IsInstanceOfType(arg))
            {
                Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + " with a " + arg.GetType().Name);
                return null;
            }
            args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
        }
        try
        {
            return m.Invoke(c, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
            return null;
        }
    }

    internal static void Send(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
    {
        bool received = false;
        foreach (Component c in targets.SelectMany(g => g.components).ToArray())
        {
            if (!c.destroyed && Find(c.GetType(), name) != null)
            {
                received = true;
                Call(c, name, arg);
            }
        }
        if (!received && options == SendMessageOptions.RequireReceiver)
        {
            Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
